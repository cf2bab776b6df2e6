/*
 * Switches a mail bubble between a minimized view and an enlarged view, driven by a shared bool:
 * true opens, false closes. Start stores the enlarged view's placed position and scale, then
 * collapses it onto the minimized view and hides it. Open and Close each stop any running
 * coroutines and then start a scale coroutine and a move coroutine together. The scale coroutine
 * swaps which view is active. Through ScalableDeskObject.LastScalable, opening collapses the
 * object that held the slot before, and Scale closes this one.
 */
using System.Collections;
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils;

namespace DeskObjects.Phone
{
    public class MailBubbleBehaviour : MonoBehaviour, IScalable
    {
        [Header("Variables")]
        [SerializeField] private BoolWriter isOpen;
        
        [Header("Settings")]
        [SerializeField] private AnimationCurve shrinkAnimation;
        [SerializeField] private AnimationCurve growthAnimation;
        [SerializeField] private Vector3 minSizeScale;
        [SerializeField] public float duration = 0.4f;

        [Header("References")]
        [SerializeField] private GameObject minimizedBubble;
        [SerializeField] private GameObject maximizedBubble;

        private Vector3 openMaxBubblePosition;
        private Vector3 openMaxBubbleSize;

        private void Awake()
        {
            // Every value the bool reports goes to Open or Close.
            isOpen.AutoBindListener(x =>
            {
                if (x)
                {
                    Open();
                }
                else
                {
                    Close();
                }
            });
        }

        private void Start()
        {
            // Read before the collapse below, so these are the placed values that Open returns to.
            openMaxBubblePosition = maximizedBubble.transform.localPosition;
            openMaxBubbleSize = maximizedBubble.transform.localScale;

            maximizedBubble.transform.localScale = minSizeScale;
            maximizedBubble.transform.localPosition = minimizedBubble.transform.localPosition;
            
            maximizedBubble.SetActive(false);
        }

        private void Close()
        {
            // Stopping first keeps an unfinished open from driving the same transform while the
            // close runs.
            StopAllCoroutines();
            StartCoroutine(Scale(maximizedBubble.transform, minSizeScale, duration, true));
            StartCoroutine(MoveToPositionOverTime(maximizedBubble.transform, minimizedBubble.transform.localPosition, duration));
        }

        private void Open()
        {
            // Collapse the previously enlarged object before this one takes the LastScalable slot.
            // The bubble itself may still hold the slot after its own close; it is not collapsed.
            if (ScalableDeskObject.LastScalable != this)
            {
                ScalableDeskObject.LastScalable?.Scale();
            }
            ScalableDeskObject.LastScalable = this;
            
            StopAllCoroutines();
            StartCoroutine(Scale(maximizedBubble.transform, openMaxBubbleSize, duration, false));
            // The move gets 90% of the duration. Example: 0.4 gives 0.36 s to reach the open
            // position, while the scale takes 0.4 s.
            StartCoroutine(MoveToPositionOverTime(maximizedBubble.transform, openMaxBubblePosition, duration - duration * 0.1f));
        }

        private IEnumerator Scale(Transform targetTransform, Vector3 targetScale, float duration, bool isMinimizing)
        {
            Vector3 initialScale = targetTransform.localScale;

            // Growing shows the enlarged view at once; shrinking swaps back to the minimized view
            // only after the loop.
            if (!isMinimizing)
            {
                maximizedBubble.SetActive(true);
                minimizedBubble.SetActive(false);
            }
            
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                var progress = time / duration;
                
                if (isMinimizing)
                {
                    // Shrinking starts from the scale at call time, so a close that cuts into an
                    // open starts from where the open was. Example: initial 1, target 0.2, curve
                    // value 0.5 gives 0.6.
                    targetTransform.localScale = targetScale + (initialScale - targetScale) * shrinkAnimation.Evaluate(progress);
                }
                else
                {
                    // Growing uses minSizeScale as its base, not the current scale, so the curve
                    // alone sets the start.
                    targetTransform.localScale = minSizeScale + (targetScale - minSizeScale) * growthAnimation.Evaluate(progress);
                }

                yield return null;
            }

            if (isMinimizing)
            {
                maximizedBubble.SetActive(false);
                minimizedBubble.SetActive(true);
            }

            // The last loop frame uses progress below 1, so the exact target is set at the end.
            targetTransform.localScale = targetScale;
        }

        private IEnumerator MoveToPositionOverTime(Transform targetTransform, Vector3 targetPosition, float duration)
        {
            var initialPosition = targetTransform.localPosition;

            // The loop runs for twice the duration, but Vector3.Lerp clamps progress at 1.
            // Example: duration 0.36 reaches the target at 0.36 s and holds it until 0.72 s.
            for (float time = 0f; time < duration * 2; time += Time.deltaTime)
            {
                var progress = time / duration;

                targetTransform.localPosition = Vector3.Lerp(initialPosition, targetPosition, progress);
                yield return null;
            }
        }

        /// <summary>
        /// Called by another object's Open through LastScalable. It only closes if open, through
        /// the shared bool so the next open is seen as a change, and it clears the slot so the next
        /// Open does not call back here.
        /// </summary>
        public void Scale()
        {
            if (isOpen.Value)
            {
                isOpen.Value = false;
                ScalableDeskObject.LastScalable = null;
            }
        }
    }
}
