/*
 * Keeps the in-game date in three int variables and mirrors it as localized text. Awake builds a
 * DateTime from year, month and day to fill the day name, month name and short date. Each
 * day-ended event adds one day, writes back only the parts that changed and refreshes the strings
 * using the culture named by the current localization code.
 */
using System;
using System.Globalization;
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils.Localization;

// Represents the game start date and moves the date forward after a day has ended
namespace Coffee
{
	public class DateManager : MonoBehaviour
	{
		[SerializeField]
		private EventReader onDayEnded;

		[Header("Date")]
		[SerializeField]
		private StringWriter dayName;

		[SerializeField]
		private StringWriter monthName;

		[SerializeField]
		private StringWriter fullDate;

		[SerializeField]
		private IntWriter day;

		[SerializeField]
		private IntWriter year;

		[SerializeField]
		private IntWriter month;

		private void Awake()
		{
			var currentDate = GetCurrentDate();
			dayName.Value = GetDayNameValue(currentDate);

			monthName.Value = GetMonthName(month.Value);

			UpdateFullDate(currentDate);

			onDayEnded.AutoBindListener(AdvanceDate);
		}

		private void AdvanceDate()
		{
			var date = GetCurrentDate();
			date = date.AddDays(1);

			UpdateDay(date);

			// AddDays handles rollover: January 31 becomes February 1 and updates the month, and
			// December 31 becomes January 1 and updates both month and year.
			if (month.Value != date.Month)
			{
				UpdateMonth(date);
			}

			if (year.Value != date.Year)
			{
				UpdateYear(date);
			}

			UpdateFullDate(date);
		}

		private DateTime GetCurrentDate()
		{
			// The DateTime constructor throws ArgumentOutOfRangeException if the stored values are
			// not a valid date, such as month 13 or day 31 in April.
			return new DateTime(year.Value, month.Value, day.Value);
		}

		private void UpdateDay(DateTime date)
		{
			day.Value = date.Day;
			dayName.Value = GetDayNameValue(date);
		}

		private void UpdateMonth(DateTime date)
		{
			month.Value = date.Month;
			monthName.Value = GetMonthName(month.Value);
		}

		private void UpdateYear(DateTime date)
		{
			year.Value = date.Year;
		}

		private void UpdateFullDate(DateTime date)
		{
			// Formats with the current localization's culture, separators included; a locale change
			// updates text only at the next day.
			fullDate.Value = date.ToString("d", CultureInfo.GetCultureInfo(LocalizationUtils.CurrentLocalizationCode));
		}

		private string GetDayNameValue(DateTime date)
		{
			return CultureInfo.GetCultureInfo(LocalizationUtils.CurrentLocalizationCode).DateTimeFormat.GetDayName(date.DayOfWeek);
		}

		private string GetMonthName(int monthIndex)
		{
			return CultureInfo.GetCultureInfo(LocalizationUtils.CurrentLocalizationCode).DateTimeFormat.GetMonthName(monthIndex);
		}
	}
}
