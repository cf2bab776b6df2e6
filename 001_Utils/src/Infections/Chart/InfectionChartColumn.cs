/*
 * Builds one chart column by spawning a bar for each positive value and keeping the larger bars
 * behind the smaller ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Infections;
using TMPro;

namespace Infections.Chart
{
    public class InfectionChartColumn : MonoBehaviour
    {
        [SerializeField] private InfectionChartBar barPrefab;

        private readonly List<InfectionChartBar> bars = new List<InfectionChartBar>();
        private RectTransform rectTransform;

        public float MaxHeight => rectTransform.rect.height;
        /// <summary>
        /// A column without bars, from a day whose numbers were all 0, counts as 0.
        /// </summary>
        public int MaxValue => bars.Count == 0 ? 0 : bars.Max(x => x.Value);

        private void Awake() => rectTransform = GetComponent<RectTransform>();

        public void AddBar(int value, int maxValue, Color color, InfectionChartManager manager, bool playAudio = true)
        {
            // Zero or negative values create no bar, so a column can stay empty.
            if (value <= 0) return;
            
            bars.Add(Instantiate(barPrefab, this.transform).Initialize(this, value, maxValue, color, manager, playAudio));
            OrderBars();
        }

        public void HideLegends() => bars.ForEach(x => x.HideLegend());

        private void OrderBars()
        {
            // Ascending sort with reversed sibling indices, e.g. values 3, 7, 5 get indices 2, 0,
            // 1, so smaller bars are drawn later, on top of larger ones.
            var orderedBars = bars.OrderBy(x => x.Value).ToArray();
            for (var i = 0; i < orderedBars.Length; i++)
                orderedBars[i].transform.SetSiblingIndex(orderedBars.Length - i - 1);
        }
    }
}
