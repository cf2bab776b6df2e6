/*
 * Button that tints every Graphic on itself and its children with the ColorBlock colour for the
 * current state, not just the target graphic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Utils
{
    public class MultiImageButton : Button
    {
        Graphic[] graphics;

        protected override void Awake()
        {
            graphics = GetComponentsInChildren<Graphic>();
            // Children are collected once here, so a Graphic added later is never tinted.
            base.Awake();
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            var color = state switch
                        {
                            SelectionState.Normal => colors.normalColor,
                            SelectionState.Selected => colors.selectedColor,
                            SelectionState.Pressed => colors.pressedColor,
                            SelectionState.Highlighted => colors.highlightedColor,
                            SelectionState.Disabled => colors.disabledColor,
                            _ => Color.white
                        };

            // A transition that comes before Awake has filled graphics does nothing.
            if (graphics is null) return;
            foreach (var graphic in graphics)
            {
                // Both flags are true, so the fade ignores Time.timeScale and includes alpha; an
                // instant transition uses a duration of zero.
                graphic.CrossFadeColor(color, instant ? 0f : colors.fadeDuration, true, true);
            }
        }
    }
}
