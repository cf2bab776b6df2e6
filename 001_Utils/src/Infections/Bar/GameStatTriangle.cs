/*
 * Shows a marker object while the day-end screen is open and hides it hideDelay seconds after the
 * screen closes. Each close also copies the current value into the shared day-start variable,
 * which records where the next day begins. Start calls Toggle(false) once, so the start value is
 * written and the marker hides before any screen event.
 */
using System.Collections;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Infections.Bar
{
    public class GameStatTriangle : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField] private BoolReader dayEndScreenDisplayed;
        [SerializeField] private FloatReader currentValue;
        [SerializeField] private FloatWriter dayStartValue;
        
        [Header("Settings")]
        [SerializeField] private float hideDelay = 0.4f;
        
        [Header("References")]
        [SerializeField] private GameObject dayEndScreenTriangle;

        private Coroutine coroutine;

        private void Start()
        {
            dayEndScreenDisplayed.AutoBindListener(Toggle);
            Toggle(false);
        }

        private void Toggle(bool show)
        {
            if (show)
            {
                dayEndScreenTriangle.SetActive(true);
                
                // Reopening the screen within the delay cancels the pending hide, so the marker
                // stays visible.
                if(coroutine != null)
                    StopCoroutine(coroutine);
            }
            else
            {
                dayStartValue.Value = currentValue.Value;
                // The field is overwritten on each close, so only the latest hide coroutine can be
                // stopped.
                coroutine = StartCoroutine(HideInSeconds(hideDelay));
            }
        }

        private IEnumerator HideInSeconds(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            dayEndScreenTriangle.SetActive(false);
        }
    }
}
