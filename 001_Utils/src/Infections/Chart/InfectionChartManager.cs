/*
 * Keeps a rolling chart of at most maxColumns columns, each holding up to four bars for one
 * reading of the counters. AddColumn drops the oldest column when full and raises the chart
 * maximum if a value exceeds it. It then starts a coroutine that builds the column after a delay.
 * The maximum is stored rounded in maxChartValue and tweened in DisplayedMaxChartValue, whose
 * setter passes each step to onMaxChartValueChanged so every subscribed bar rescales.
 * minMaxChartValue is a floor the maximum never drops below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils;
using Math = Utils.Math;

namespace Infections.Chart
{
    public class InfectionChartManager : MonoBehaviour
    {
        [SerializeField] private int maxColumns = 5;
        [SerializeField] private int minMaxChartValue = 10; 
        
        [Header("Variables")]
        [SerializeField] private IntWriter maxChartValue;
        [SerializeField] private IntWriter displayedMaxChartValueVar;
        
        [Header("Prefabs")]
        [SerializeField] private InfectionChartColumn columnPrefab;

        [Header("Settings")]
        [SerializeField] private Transform columnParent;
        [SerializeField, HideInInspector] private GameSettings gameSettings;
        [SerializeField] private EventWriter onBarsAdded;
        
        [Header("Visual Settings")] 
        [SerializeField] private float maxValueChangeDuration = 1f;
        [SerializeField] private Ease maxValueChangeEase = Ease.Linear;
        [SerializeField] private float delay = 0.4f;
        [SerializeField] private float barDelay = 1f;
        
        
        
        private readonly List<InfectionChartColumn> columns = new List<InfectionChartColumn>();
        
        public Action<float> onMaxChartValueChanged;
        private float displayedMaxChartValue;
        private float DisplayedMaxChartValue
        {
            get => displayedMaxChartValue;
            set
            {
                displayedMaxChartValue = value;
                displayedMaxChartValueVar.Value = Mathf.RoundToInt(displayedMaxChartValue);
                // Bars receive the unrounded tweened value, while the variable gets it rounded to
                // an integer.
                onMaxChartValueChanged?.Invoke(value);
            }
        }
        private Tween changeMaxValueTween;
        
        private void Awake()
        {
            gameSettings = GameSettings.Instance;
            // Sets the stored maximum from the floor, then puts the displayed value directly on
            // it.
            ChangeMaxChartValue(minMaxChartValue);
            DisplayedMaxChartValue = maxChartValue.Value;
        }

        public void AddColumn(int ehec, int hus, int death, int cured)
        {
            if (columns.Count >= maxColumns)
            {
                DestroyOldestColumn();
            }
            // Includes the floor, so a reading of 3, 0, 0, 1 with floor 10 gives 10. Here the
            // maximum only grows; it shrinks only when old columns are dropped.
            int maxValue = Mathf.Max(ehec,hus,death,cured, minMaxChartValue);
            if (maxValue > maxChartValue.Value)
            {
                ChangeMaxChartValue(maxValue);
            }

            if (columns.Count > 0)
            {
                // Hides the previous newest column's legends, so only the newest column keeps its
                // legends visible.
                columns.Last()?.HideLegends();
            }
            
           
            List<KeyValuePair<int, Color>> barValues = new List<KeyValuePair<int, Color>>();
            barValues.Add(new KeyValuePair<int, Color>(ehec, gameSettings.EhecColor));
            barValues.Add(new KeyValuePair<int, Color>(hus, gameSettings.HusColor));
            barValues.Add(new KeyValuePair<int, Color>(cured, gameSettings.CuredColor));
            barValues.Add(new KeyValuePair<int, Color>(death, gameSettings.DeathColor));
            
            
            StartCoroutine(CreateColumn(barValues));
        }

        private IEnumerator CreateColumn(List<KeyValuePair<int, Color>> barValues)
        {
            yield return new WaitForSeconds(delay);

            InfectionChartColumn column = Instantiate(columnPrefab, columnParent);
            // The column joins the list only after the delay, so AddColumn's count check doesn't
            // see it until then.
            columns.Add(column);

            // Sorted largest first with zero bars skipped: ehec 12, hus 0, cured 5, death 2 adds
            // 12, 5, 2, waiting barDelay after each. Each bar gets the stored maximum at creation
            // and follows later changes through the callback. The death-coloured bar plays no
            // audio.
            barValues = barValues.OrderByDescending(x => x.Key).ToList();
            
            foreach (var (value, barColor) in barValues.Where(t => t.Key > 0))
            {
                column.AddBar(value, maxChartValue.Value, barColor, this, barColor != gameSettings.DeathColor);

                yield return new WaitForSeconds(barDelay);
            }

            // Fired after the last bar's wait.
            onBarsAdded?.Dispatch();
        }

        private void DestroyOldestColumn()
        {
            var oldestColumn = columns[0];
            columns.RemoveAt(0);
            Destroy(oldestColumn.gameObject);

            // Recomputes the maximum from the remaining columns; with maxColumns of 1 none remain
            // and the floor is used.
            var newMax = Mathf.Max(columns.Count == 0 ? 0 : columns.Max(x => x.MaxValue), minMaxChartValue);
            if (newMax != maxChartValue.Value)
            {
                ChangeMaxChartValue(newMax);
            }
        }

        private void ChangeMaxChartValue(int newValue)
        {
            // GetRoundValue picks the step given to RoundToWholeInt. The stored result is the
            // maximum that new bars receive.
            maxChartValue.Value = Math.RoundToWholeInt(newValue, GetRoundValue(newValue));
            // A running tween is killed where it stands, so the displayed maximum moves on from
            // its current value.
            changeMaxValueTween?.Kill(false);
            changeMaxValueTween = DOTween.To(() => DisplayedMaxChartValue, x => DisplayedMaxChartValue = x, maxChartValue.Value, maxValueChangeDuration)
                .SetEase(maxValueChangeEase);
        }

        /// <summary>
        /// The step grows with the value: 15 gives 4, 37 gives 20, 150 gives 40, 3000 gives 1000,
        /// and 25000 or more gives 10000.
        /// </summary>
        private int GetRoundValue(int value)
        {
            if (value < 20) return 4;
            if (value < 100) return 20;
            if (value < 250) return 40;
            if (value < 1000) return 100;
            if (value < 2500) return 500;
            if (value < 10000) return 1000;
            if (value < 25000) return 5000;
            return 10000;
        }
    }
}
