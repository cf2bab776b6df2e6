/*
 * Tests the infection numbers and the chart that shows them. InfectionManager turns the per-day
 * settings lists into daily and total counts on each day-ended event, and InfectionSettings looks
 * up those lists by day. The chart adds one column per call, with one bar per non-zero value
 * ordered by size. It sets a rounded axis maximum and drops the oldest column once maxColumns is
 * exceeded. Chart builds everything inactive from prefabs, so fields are set before the chart
 * starts; Bars and Legend read a column's bars and a bar's text bubble.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infections;
using Infections.Chart;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Tests
{
    public class InfectionsTests : SceneTest
    {
        /// <summary>
        /// Bar image colours are matched against these four category colours.
        /// </summary>
        private static readonly Color Ehec = new Color(1, 0, 0), Hus = new Color(1, 1, 0), Cured = new Color(0, 1, 0), Death = new Color(0, 0, 0);

        /// <summary>
        /// Index 0 of each list is day 0; EHEC 10 then 40, HUS 1 then 3, cured 0.5 then 0.25, and
        /// death as given.
        /// </summary>
        private static InfectionSettings Settings(List<int> death) => Asset<InfectionSettings>(
            "ehecInfectionData", new List<int> { 10, 40 }, "husInfectionData", new List<int> { 1, 3 },
            "deathInfectionData", death, "curedInfectionData", new List<float> { 0.5f, 0.25f });

        private static T Child<T>(Transform parent) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>An inactive chart with a 200 high column prefab and a bar prefab that climbs linearly over 1 s.</summary>
        private static InfectionChartManager Chart(int maxColumns, bool showStatistic, out IntVar max)
        {
            var settings = Asset<GameSettings>("ehecColor", Ehec, "husColor", Hus, "curedColor", Cured, "deathColor", Death);
            var barPrefab = EngineHost.CreatePrefab("Bar");
            var bubble = Child<InfectionChartBarTextBubble>(barPrefab.transform);
            Set(bubble, "background", bubble.gameObject.AddComponent<Image>(), "text", Child<TextMeshProUGUI>(bubble.transform));
            var bar = Add<InfectionChartBar>(barPrefab, "barImage", barPrefab.AddComponent<Image>(), "textBubble", bubble, "changeEase", AnimationCurve.Linear(0, 0, 1, 1));
            // The bar reads onShowStatistic to decide whether its legend bubble is shown.
            Wire(bar, "onShowStatistic", Asset<BoolVar>("runtimeValue", showStatistic));
            var columnPrefab = EngineHost.CreatePrefab("Column");
            // A 200-unit column height makes bar heights easy to check: value / axis maximum ×
            // 200.
            columnPrefab.AddComponent<RectTransform>().sizeDelta = new Vector2(20, 200);
            var go = Inactive("Chart");
            var chart = Add<InfectionChartManager>(go, "maxColumns", maxColumns, "columnPrefab", Add<InfectionChartColumn>(columnPrefab, "barPrefab", bar),
                "columnParent", go.transform, "gameSettings", settings, "delay", 0.1f, "barDelay", 0.1f, "maxValueChangeDuration", 0.1f);
            Wire(chart, "maxChartValue", max = Asset<IntVar>());
            Wire(chart, "displayedMaxChartValueVar", Asset<IntVar>());
            Wire(chart, "onBarsAdded", Asset<EventVar>());
            return chart;
        }

        private static InfectionChartBar[] Bars(InfectionChartColumn column)
            => Enumerable.Range(0, column.transform.childCount).Select(i => column.transform.GetChild(i).GetComponent<InfectionChartBar>()).ToArray();

        private static GameObject Legend(InfectionChartBar bar) => Get<InfectionChartBarTextBubble>(bar, "textBubble").gameObject;

        [Fact]
        public void DayEndedWritesTodaysAndTotalNumbersFromSettings()
        {
            var ended = Asset<EventVar>();
            var go = Inactive("Infections");
            // Death data {0, 2} gives 2 deaths on day 1.
            var manager = Add<InfectionManager>(go, "infectionSettings", Settings(new List<int> { 0, 2 }));
            var vars = new Dictionary<string, IntVar>();
            foreach (var name in new[] { "totalInfectedEhec", "totalInfectedHus", "totalCured", "totalDead", "todayInfectedEhec", "todayInfectedHus",
                         "todayCured", "todayDead", "additionalNewInfectionsEhec", "additionalNewInfectionsHus", "additionalNewDead" })
                Wire(manager, name, vars[name] = Asset<IntVar>());
            Wire(manager, "onDayEnded", ended);
            Wire(manager, "dayNumber", Asset<IntVar>("runtimeValue", 1));
            Wire(manager, "enableEhec", Asset<BoolVar>("runtimeValue", true));
            go.SetActive(true);
            // The day number stays 1 throughout, so every dispatch uses the index-1 entries.
            vars["totalInfectedEhec"].Value = 100;
            vars["additionalNewInfectionsEhec"].Value = 5;

            ended.Dispatch();
            // First day: 40 from settings plus the 5 additional gives 45 today and 100 + 45 = 145
            // in total, and the additional count is reset to 0.
            Assert.Equal((45, 145, 0), (vars["todayInfectedEhec"].Value, vars["totalInfectedEhec"].Value, vars["additionalNewInfectionsEhec"].Value));
            // HUS is 3 and dead 2 from index 1; cured 11 matches 0.25 × 45 = 11.25 cut to a whole
            // number.
            Assert.Equal((3, 2, 11, 11), (vars["todayInfectedHus"].Value, vars["todayDead"].Value, vars["todayCured"].Value, vars["totalCured"].Value));

            ended.Dispatch();
            // Second day: no additional cases, so 40 today, 145 + 40 = 185 in total, and HUS 3 + 3
            // = 6.
            Assert.Equal((40, 185, 6), (vars["todayInfectedEhec"].Value, vars["totalInfectedEhec"].Value, vars["totalInfectedHus"].Value));
            // Cured 10 is 0.25 × 40, and the total becomes 11 + 10 = 21.
            Assert.Equal((10, 21), (vars["todayCured"].Value, vars["totalCured"].Value));
        }

        [Fact]
        public void InfectionSettingsRepeatTheLastEntryPastTheEndOfTheirLists()
        {
            var settings = Settings(new List<int>());

            // Indexes past the end return the last entry, while an empty list throws on any index.
            Assert.Equal((10, 40, 40), (settings.GetEhecInfectionData(0), settings.GetEhecInfectionData(2), settings.GetEhecInfectionData(9)));
            Assert.Equal(3, settings.GetHusInfectionData(2));
            Assert.Equal(0.25f, settings.GetCuredInfectionData(5));
            Assert.Throws<ArgumentOutOfRangeException>(() => settings.GetDeathInfectionData(0));
        }

        [Fact]
        public void ChartReceiverAddsAColumnWhoseBarsAreOrderedByValueAndClimbToIt()
        {
            var chart = Chart(5, true, out var max);
            var trigger = Asset<EventVar>();
            var receiver = Add<InfectionChartEventReceiver>(chart.gameObject, "manager", chart);
            Wire(receiver, "triggerEvent", trigger);
            Wire(receiver, "ehecVar", Asset<IntVar>("runtimeValue", 30));
            Wire(receiver, "husVar", Asset<IntVar>("runtimeValue", 5));
            Wire(receiver, "curedVar", Asset<IntVar>("runtimeValue", 12));
            Wire(receiver, "deathVar", Asset<IntVar>());
            chart.gameObject.SetActive(true);

            // The values are EHEC 30, HUS 5, cured 12 and death 0, so the axis maximum becomes 40
            // at once.
            trigger.Dispatch();
            Assert.Equal(40, max.Value);
            Run(0.6f);
            var column = chart.GetComponentInChildren<InfectionChartColumn>();
            var bars = Bars(column);
            // There are three bars, largest first; the zero death value gets no bar.
            Assert.Equal(new[] { 30, 12, 5 }, bars.Select(b => b.Value));
            Assert.Equal(new[] { Ehec, Cured, Hus }, bars.Select(b => Get<Image>(b, "barImage").color));
            // After 0.6 s, past the 0.1 s delays, the largest bar is mid-climb in its 1 s linear
            // ease.
            Assert.InRange(bars[0].GetComponent<RectTransform>().sizeDelta.y, 10f, 140f);
            Run(1f);
            // Final heights are value / 40 × 200: 30 gives 150, 12 gives 60 and 5 gives 25.
            Assert.Equal(new[] { 150f, 60f, 25f }, bars.Select(b => MathF.Round(b.GetComponent<RectTransform>().sizeDelta.y, 3)));
            Assert.Equal("+ 30", Legend(bars[0]).GetComponentInChildren<TextMeshProUGUI>().text);
        }

        [Fact]
        public void BarHidesItsLegendAtOnceWhenStatisticsAreOff()
        {
            var chart = Chart(5, false, out _);
            chart.gameObject.SetActive(true);

            chart.AddColumn(30, 0, 0, 0);
            Run(0.6f);

            // With statistics off, the legend is already hidden when the bar is checked.
            Assert.False(Legend(Bars(chart.GetComponentInChildren<InfectionChartColumn>())[0]).activeSelf);
        }

        [Theory]
        [InlineData(3, 12)]
        [InlineData(21, 40)]
        [InlineData(100, 120)]
        [InlineData(250, 300)]
        [InlineData(1001, 1500)]
        [InlineData(2500, 3000)]
        [InlineData(10001, 15000)]
        [InlineData(25000, 30000)]
        public void AxisMaximumIsRoundedUpByTheStepOfItsRange(int cases, int axis)
        {
            var chart = Chart(5, true, out var max);
            chart.gameObject.SetActive(true);

            chart.AddColumn(0, cases, 0, 0);

            Assert.Equal(axis, max.Value);
        }

        [Fact]
        public void ColumnPastMaxColumnsDropsTheOldestAndHidesThePreviousLegends()
        {
            var chart = Chart(2, true, out var max);
            chart.gameObject.SetActive(true);
            chart.AddColumn(50, 0, 0, 0);
            Run(0.5f);
            chart.AddColumn(12, 0, 0, 0);
            Run(0.5f);

            chart.AddColumn(14, 0, 0, 0);
            Run(0.5f);

            // Without the 50 the axis falls back to 12, then grows to 14 rounded by 4.
            Assert.Equal(16, max.Value);
            var columns = chart.GetComponentsInChildren<InfectionChartColumn>();
            Assert.Equal(new[] { 12, 14 }, columns.Select(c => c.MaxValue));
            // Only the newest column keeps its legend shown.
            Assert.Equal(new[] { false, true }, columns.Select(c => Legend(Bars(c)[0]).activeSelf));
        }

        [Fact]
        public void ADayOfZerosAddsAnEmptyColumnThatCountsAsZeroWhenTheOldestIsDropped()
        {
            var chart = Chart(2, true, out var max);
            chart.gameObject.SetActive(true);
            chart.AddColumn(40, 6, 1, 0);
            Run(0.5f);
            chart.AddColumn(0, 0, 0, 0);
            Run(0.5f);

            chart.AddColumn(12, 0, 0, 0);
            Run(0.5f);

            // The zero column stays on the chart with a maximum of 0, so once the 40 column is
            // dropped the axis is set by 12 alone.
            Assert.Equal(12, max.Value);
            Assert.Equal(new[] { 0, 12 }, chart.GetComponentsInChildren<InfectionChartColumn>().Select(c => c.MaxValue));
        }

        [Fact]
        public void AChartOfOneColumnReplacesItAndScalesToTheNewDay()
        {
            var chart = Chart(1, true, out var max);
            chart.gameObject.SetActive(true);
            chart.AddColumn(40, 6, 1, 0);
            Run(0.5f);

            chart.AddColumn(12, 0, 0, 0);
            Run(0.5f);

            // With a single column, each new day replaces it, and the axis follows the new value
            // instead of keeping 40.
            Assert.Equal(12, max.Value);
            Assert.Equal(new[] { 12 }, chart.GetComponentsInChildren<InfectionChartColumn>().Select(c => c.MaxValue));
        }
    }
}
