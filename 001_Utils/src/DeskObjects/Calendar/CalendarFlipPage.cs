/*
 * Fills a calendar page with the weekday, month name and day number of the date held by three
 * readers, named in the current culture. After that it squashes the page's height and slides it
 * along local Y, both driven by one curve, then dispatches the finish event and destroys itself.
 * The texts are set in Awake, and the animation starts from Start.
 */
using System;
using System.Collections;
using System.Globalization;
using Plugins.ScriptableVariables;
using UnityEngine;
using TMPro;

namespace DeskObjects.Calendar
{
    public class CalendarFlipPage : MonoBehaviour
    {
        [SerializeField] private EventWriter onCalendarFlipFinished;

        [Header("Animation")]
        [SerializeField] private AnimationCurve flipAnimation;
        [SerializeField] private float animationTime;
        
        [Header("Texts")]
        [SerializeField] private TextMeshProUGUI weekDayText;
        [SerializeField] private TextMeshProUGUI monthText;
        [SerializeField] private TextMeshProUGUI dayNumberText;
        
        [Header("DateVariables")]
        [SerializeField] private IntReader day;
        [SerializeField] private IntReader year;
        [SerializeField] private IntReader month;

        private RectTransform mainPageRect;

        private void Awake()
        {
            mainPageRect = GetComponent<RectTransform>();
            
            SetDate();
        }

        private void Start()
        {
            StartCoroutine(Flip());
        }

        private IEnumerator Flip()
        {
            Vector3 originalScale = transform.localScale;
            // With curve value 1 the page sits at local y 0 and full height; with 0 it sits at
            // moveDistance and zero height. Example: height 200 gives moveDistance 100, and a
            // curve value of 0.25 gives y = 75 and a quarter of the original height.
            var moveDistance = mainPageRect.rect.height / 2;
            
            // The loop ends before perc reaches 1, so the last frame uses a value just below 1. If
            // animationTime is 0 the loop is skipped and the page is destroyed at once.
            for (float time = 0f; time < animationTime; time += Time.deltaTime)
            {
                var perc = time / animationTime;
                transform.localScale = new Vector3(originalScale.x, originalScale.y * flipAnimation.Evaluate(perc),
                    originalScale.z);
                
                // X and z are set to 0, so the page stays on its parent's origin, where
                // CalendarDisplay spawns it.
                transform.localPosition = new Vector3(0, moveDistance - moveDistance * flipAnimation.Evaluate(perc), 0);
                
                yield return null;
            }
            onCalendarFlipFinished?.Dispatch();
            Destroy(gameObject);
            yield return null;
        }

        private void SetDate()
        {
            // The DateTime constructor throws if the three values are not a valid date, such as
            // month 13 or day 31 in April.
            var date = new DateTime(year.Value, month.Value, day.Value);

            weekDayText.SetText(GetDayNameValue(date));
            monthText.SetText(GetMonthName(date));
            dayNumberText.SetText(date.Day.ToString());
        }

        private string GetDayNameValue(DateTime date)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek);
        }

        private string GetMonthName(DateTime date)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month);
        }
    }   
}
