/*
 * Shows a button once a coffee counter drops to zero or below, fading it in and pulsing its scale
 * in a loop, and hides it again when the day-end screen flag turns true. Awake makes the group
 * transparent, stores the starting scale, deactivates the object, binds both scriptable readers
 * and builds the pulse sequence once. Show restarts that sequence and Hide pauses it.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;

namespace Coffee
{
    public class CallItADayButton : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float fadeDuration = 0.4f;
        [SerializeField] private float pulseStrength = 0.4f;
        [SerializeField] private float pulseDuration = 0.4f;
        [SerializeField] private float pulseDelay = 1.5f;
        [SerializeField] private int pulseVibrato = 2;

        [SerializeField] private IntReader coffeeCounter;
        [SerializeField] private BoolReader displayDayEndScreen;

        [SerializeField] private CanvasGroup group;
        
        private Tween fadeTween;
        private Sequence pulseSequence;
        private Vector3 startScale;

        private void Awake()
        {
            // A zero-length fade makes the group fully transparent at once, so the first Show
            // fades in from zero.
            fadeTween = group.DOFade(0, 0);
            startScale = transform.localScale;
            gameObject.SetActive(false);
            
            BindListeners();
            ConstructPulseSequence();
        }

        private void Show()
        {
            fadeTween?.Kill();
            fadeTween = group.DOFade(1, fadeDuration);

            // Restarting with includeDelay true replays the pulseDelay wait before the punch; -1
            // keeps the delay already set on the sequence.
            pulseSequence.Restart(true, -1);
            
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            fadeTween?.Kill();
            fadeTween = group.DOFade(0, fadeDuration);

            pulseSequence.Pause();
            // A pause can stop the punch midway, so the scale is put back to the value stored in
            // Awake.
            transform.localScale = startScale;

            gameObject.SetActive(false);
        }

        private void CoffeeCounterChanged(int count)
        {
            // Zero or below counts as out of coffee; a positive count leaves the button as it is
            // and never hides it.
            if (count <= 0)
            {
                Show();
            }
        }

        private void DisplayDayEndScreenChanged(bool display)
        {
            if (display)
            {
                Hide();
            }
        }
        
        private void BindListeners()
        {
            coffeeCounter.AutoBindListener(CoffeeCounterChanged);
            displayDayEndScreen.AutoBindListener(DisplayDayEndScreenChanged);
        }

        private void ConstructPulseSequence()
        {
            pulseSequence = DOTween.Sequence();

            // SetLoops(-1) repeats the punch without end, and the sequence is kept and reused by
            // Show and Hide rather than rebuilt.
            pulseSequence
                .Append(transform.DOPunchScale(Vector3.one * pulseStrength, pulseDuration, pulseVibrato))
                .SetLoops(-1)
                .SetDelay(pulseDelay);
        }
    }
}
