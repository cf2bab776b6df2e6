/*
 * Checks the end-of-day chain: an empty mug reveals the call-it-a-day button, the shared dayEnd
 * flag fades the day-end screen in and raises the day, and clearing the flag refills the mug. It
 * also checks that a day-ended event moves the date and spawns a calendar flip page, and that stat
 * bars freeze and mark their day-start value while the screen shows. Each test builds its objects
 * inactive, wires them to the constructor's counter and dayEnd or its own variables, activates
 * them, then changes variables and advances time with Run.
 */
using Coffee;
using DeskObjects.Calendar;
using Infections.Bar;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils;
using Utils.Moduls;
using Xunit;
using Mug = Coffee.Coffee;

namespace Tests
{
    public class DayEndTests : SceneTest
    {
        private readonly IntVar counter;
        private readonly BoolVar dayEnd;

        public DayEndTests()
        {
            counter = Asset<IntVar>("runtimeValue", 4);
            dayEnd = Asset<BoolVar>();
            Asset<GameSettings>();
        }

        /// <summary>
        /// Puts each sub-component on its own new child under parent; SetParent with false keeps
        /// the child's local position, rotation and scale as created.
        /// </summary>
        private static T Child<T>(Transform parent) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        [Fact]
        public void EmptyMugShowsCallItADayButtonWhosePulseLoops()
        {
            var go = Inactive("CallItADay");
            var group = go.AddComponent<CanvasGroup>();
            var button = Add<CallItADayButton>(go, "group", group);
            Wire(button, "coffeeCounter", counter);
            Wire(button, "displayDayEndScreen", dayEnd);
            go.SetActive(true);
            // The button hides itself at activation while the mug still holds four cups.
            Assert.False(go.activeSelf);

            // Emptying the mug shows the button at once, and 0.5 s later it is fully faded in at
            // normal size.
            counter.Value = 0;
            Assert.True(go.activeSelf);
            Run(0.5f);
            Assert.Equal(1f, group.alpha, 3);
            Assert.Equal(Vector3.one, go.transform.localScale);
            // Past the 1.5 s delay and two 0.4 s pulses.
            Run(1.8f);
            // Polls up to 20 frames for the scale to leave 1 by at least 0.05, which holds only
            // while the pulse is still running.
            var swing = 0f;
            for (var i = 0; i < 20 && swing < 0.05f; i++)
            {
                Frames();
                swing = Mathf.Abs(go.transform.localScale.x - 1);
            }
            Assert.True(swing >= 0.05f);

            // Showing the day-end screen hides the button and leaves its scale back at one.
            dayEnd.Value = true;
            Assert.False(go.activeSelf);
            Assert.Equal(Vector3.one, go.transform.localScale);
        }

        [Fact]
        public void DayEndFlagFadesTheScreenInRaisesTheDayOnceAndClearingItRefillsTheMug()
        {
            var day = Asset<IntVar>("runtimeValue", 1);
            var showButton = Asset<EventVar>();
            var go = Inactive("DayEndScreen");
            var image = go.AddComponent<Image>();
            var buttonGroup = Child<CanvasGroup>(go.transform);
            // With animationDelay 0.5 the screen is visible at alpha 0.4 after the first half
            // second, but the day only moves on after the second.
            var screen = Add<DayEndScreen>(go, "image", image, "buttonCanvasGroup", buttonGroup, "editorHide", new GameObject("EditorHide"), "animationDelay", 0.5f);
            Wire(screen, "displayDayEndScreen", dayEnd);
            Wire(screen, "dayNumber", day);
            Wire(screen, "buttonShowTrigger", showButton);
            go.SetActive(true);
            var mugGo = Inactive("Mug");
            var mug = Add<Mug>(mugGo, "mug", mugGo.transform);
            Wire(mug, "coffeeCounter", counter);
            Wire(mug, "coffeeCounterMax", Asset<IntVar>("runtimeValue", 4));
            Wire(mug, "dayEndScreenDisplayed", dayEnd);
            mugGo.SetActive(true);
            // Emptying the mug first makes the refill observable: clearing the flag later must
            // restore counter to the maximum of four.
            counter.Value = 0;
            Assert.False(go.activeSelf);

            dayEnd.Value = true;
            Run(0.5f);
            Assert.True(go.activeSelf);
            Assert.Equal(0.4f, image.color.a, 3);
            Assert.Equal(1, day.Value);
            Run(0.5f);
            Assert.Equal(2, day.Value);
            // Dispatching buttonShowTrigger activates the button group.
            showButton.Dispatch();
            Assert.True(buttonGroup.gameObject.activeSelf);
            Run(1f);
            // A further second changes nothing, so the day is raised once per showing.
            Assert.Equal(2, day.Value);

            // Clearing the flag refills the mug immediately, then fades the image to 0 over 0.5 s
            // and deactivates both screen and buttons.
            dayEnd.Value = false;
            Assert.Equal(4, counter.Value);
            Run(0.5f);
            Assert.Equal(0f, image.color.a, 3);
            Assert.False(go.activeSelf);
            Assert.False(buttonGroup.gameObject.activeSelf);
        }

        [Fact]
        public void DayEndedAdvancesTheDateIntoTheNextYearAndFlipsACalendarPage()
        {
            // The weekday names, month names and day/month/year layout checked below come from
            // this locale.
            LocalizationSettings.AddLocale("en-GB");
            var ended = Asset<EventVar>();
            var day = Asset<IntVar>("runtimeValue", 31);
            var month = Asset<IntVar>("runtimeValue", 12);
            var year = Asset<IntVar>("runtimeValue", 2023);
            var dayName = Asset<StringVar>();
            var monthName = Asset<StringVar>();
            var fullDate = Asset<StringVar>();
            // The relay calls the latest bound first: the date moves on before the page is spawned.
            var prefab = EngineHost.CreatePrefab("FlipPage");
            prefab.AddComponent<RectTransform>();
            var flipped = Asset<EventVar>();
            var page = Add<CalendarFlipPage>(prefab, "flipAnimation", AnimationCurve.Linear(0, 0, 1, 1), "animationTime", 0.5f,
                "weekDayText", Child<TextMeshProUGUI>(prefab.transform), "monthText", Child<TextMeshProUGUI>(prefab.transform),
                "dayNumberText", Child<TextMeshProUGUI>(prefab.transform));
            Wire(page, "onCalendarFlipFinished", flipped);
            Wire(page, "day", day);
            Wire(page, "month", month);
            Wire(page, "year", year);
            var calendarGo = Inactive("Calendar");
            var calendar = Add<CalendarDisplay>(calendarGo, "flipPagePrefab", prefab);
            Wire(calendar, "onDayEnded", ended);
            // The calendar is activated before the date manager, so the date manager binds to
            // ended later and runs first.
            calendarGo.SetActive(true);
            var dateGo = Inactive("Date");
            var date = Add<DateManager>(dateGo);
            Wire(date, "onDayEnded", ended);
            Wire(date, "dayName", dayName);
            Wire(date, "monthName", monthName);
            Wire(date, "fullDate", fullDate);
            Wire(date, "day", day);
            Wire(date, "month", month);
            Wire(date, "year", year);
            dateGo.SetActive(true);
            var flips = 0;
            flipped.BindListener(() => flips++);
            // Activating the date manager fills both names and the full date from the starting
            // day, month and year.
            Assert.Equal(("Sunday", "December", "31/12/2023"), (dayName.Value, monthName.Value, fullDate.Value));

            ended.Dispatch();

            // One dispatch rolls the last day of December over to day 1, month 1 of the following
            // year.
            Assert.Equal((1, 1, 2024), (day.Value, month.Value, year.Value));
            Assert.Equal(("Monday", "January", "01/01/2024"), (dayName.Value, monthName.Value, fullDate.Value));
            var spawned = calendarGo.GetComponentInChildren<CalendarFlipPage>();
            // The page shows the day number unpadded, unlike the two-digit day in the full date.
            Assert.Equal(("Monday", "January", "1"), (Get<TextMeshProUGUI>(spawned, "weekDayText").text,
                Get<TextMeshProUGUI>(spawned, "monthText").text, Get<TextMeshProUGUI>(spawned, "dayNumberText").text));
            // The 0.5 s flip finishes within 0.6 s; by then the page is destroyed and
            // onCalendarFlipFinished has fired exactly once.
            Run(0.6f);
            Assert.True(spawned == null);
            Assert.Equal(1, flips);
        }

        [Fact]
        public void StatBarsShowTheDaysChangeAndAKilledLerpStaysWhereItWas()
        {
            var value = Asset<FloatVar>("runtimeValue", 0.5f);
            var dayStart = Asset<FloatVar>();
            var go = Inactive("Stat");
            var foreground = Child<Image>(go.transform);
            var background = Child<Image>(go.transform);
            var marker = new GameObject("Triangle");
            Wire(Add<ImageFillAmountSetterLerpModule>(go, "foreground", foreground, "background", background), "fillPercentage", value);
            var fill = Add<GameStatFill>(go);
            Wire(fill, "dayEndScreenDisplayed", dayEnd);
            Wire(fill, "currentValue", value);
            var triangle = Add<GameStatTriangle>(go, "dayEndScreenTriangle", marker);
            Wire(triangle, "dayEndScreenDisplayed", dayEnd);
            Wire(triangle, "currentValue", value);
            Wire(triangle, "dayStartValue", dayStart);
            go.SetActive(true);
            // After startup dayStart holds the current 0.5 and the marker is hidden.
            Run(0.5f);
            Assert.False(marker.activeSelf);
            Assert.Equal(0.5f, dayStart.Value);

            // A drop to 0.3 starts a lerp; 0.1 s in, the foreground lies strictly between the old
            // and new values.
            value.Value = 0.3f;
            Run(0.1f);
            var halfway = foreground.fillAmount;
            Assert.InRange(halfway, 0.31f, 0.49f);
            // Raising dayEnd mid-lerp stops it: the foreground stays at its halfway value, the
            // background still shows the day's start of 0.5, and the marker appears.
            dayEnd.Value = true;
            Run(1f);
            Assert.True(marker.activeSelf);
            Assert.Equal(halfway, foreground.fillAmount);
            Assert.Equal(0.5f, background.fillAmount);

            // Clearing the flag lets both bars reach 0.3 and stores 0.3 as the next day's start,
            // hiding the marker again.
            dayEnd.Value = false;
            Run(0.5f);
            Assert.Equal((0.3f, 0.3f, 0.3f), (foreground.fillAmount, background.fillAmount, dayStart.Value));
            Assert.False(marker.activeSelf);
        }
    }
}
