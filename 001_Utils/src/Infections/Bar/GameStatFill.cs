/*
 * Drives a fill image through ImageFillAmountSetterLerpModule around the day-end screen. It
 * remembers the value at the start of the day. When the screen opens, the module is given that
 * start value to show the change. When the screen closes, the current value becomes the new start
 * and the module resolves to it.
 */
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils.Moduls;

namespace Infections.Bar
{
    [RequireComponent(typeof(ImageFillAmountSetterLerpModule))]
    public class GameStatFill : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField] private BoolReader dayEndScreenDisplayed;
        [SerializeField] private FloatWriter currentValue;

        private ImageFillAmountSetterLerpModule fillModule;
        private float dayStartValue;
        private void Awake()
        {
            fillModule = GetComponent<ImageFillAmountSetterLerpModule>();
        }

        private void Start()
        {
            dayEndScreenDisplayed.AutoBindListener(Toggle);
            // Captured in Start, after Awake has fetched the module, as the first day's baseline.
            dayStartValue = currentValue.Value;
        }

        private void Toggle(bool show)
        {
            if (show)
            {
                fillModule.ShowDifference(dayStartValue);
            }
            else
            {
                dayStartValue = currentValue.Value;
                fillModule.ResolveDifference(currentValue.Value);
            }
        }
    }
}
