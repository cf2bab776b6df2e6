/*
 * Label for a chart bar that can be shown or hidden, given text, and tinted once at setup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Infections.Chart
{
    public class InfectionChartBarTextBubble : MonoBehaviour
    {
        [SerializeField] private Image background;
        [SerializeField] private TextMeshProUGUI text;

        public void SetActive(bool isActive)
        {
            // Toggles the whole GameObject, so background and text hide together.
            gameObject.SetActive(isActive);
        }

        public void SetText(string displayedValue)
        {
            text.SetText(displayedValue);
        }

        public void Initialize(Color color)
        {
            background.color = color;
        }
    }
}
