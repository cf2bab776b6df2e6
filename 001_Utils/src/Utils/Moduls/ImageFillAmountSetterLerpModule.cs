/*
 * Drives a two-layer fill bar from a float value: both images move to each new value, with one
 * layer lagging by a delay so the change shows as a strip between them. ShowDifference previews a
 * value instantly, and ResolveDifference then tweens both layers to it without delay.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.Moduls
{
    public class ImageFillAmountSetterLerpModule : MonoBehaviour
    {
        [SerializeField] private FloatReader fillPercentage;
        [SerializeField] private Image foreground;
        [SerializeField] private Image background;
        [SerializeField] private float lerpDuration = 0.2f;
        [SerializeField] private float delay = 0.6f;
        
        private Tween foregroundLerpTween;
        private Tween backgroundLerpTween;

        private void Start()
        {
            foreground.fillAmount = fillPercentage.Value;
            background.fillAmount = fillPercentage.Value;
            
            fillPercentage.AutoBindListener(SetFillAmount);
        }

        private void SetFillAmount(float percentage)
        {
            foregroundLerpTween?.Kill();
            backgroundLerpTween?.Kill();
            
            // Compares with the foreground's current fill, which may sit mid-tween because the
            // previous tweens were only killed.
            if (percentage > foreground.fillAmount)
                Increase(percentage);
            else
                Decrease(percentage);
        }

        public void ShowDifference(float value)
        {
            foregroundLerpTween?.Kill();
            backgroundLerpTween?.Kill();

            // Only one layer moves, so the other keeps the old value and the gap between them
            // marks the change.
            if (value > foreground.fillAmount)
                background.fillAmount = value;
            else
                foreground.fillAmount = value;
        }

        public void ResolveDifference(float value)
        {
            foregroundLerpTween?.Kill();
            backgroundLerpTween?.Kill();
            
            backgroundLerpTween = background.DOFillAmount(value, lerpDuration);
            foregroundLerpTween = foreground.DOFillAmount(value, lerpDuration);
        }

        private void Increase(float percentage)
        {
            // Rising, e.g. 0.5 to 0.8: the background reaches 0.8 while the foreground waits the
            // 0.6 s delay, so the gain shows as background.
            foregroundLerpTween = foreground.DOFillAmount(percentage, lerpDuration).SetDelay(delay);
            backgroundLerpTween = background.DOFillAmount(percentage, lerpDuration);
        }

        private void Decrease(float percentage)
        {
            foregroundLerpTween = foreground.DOFillAmount(percentage, lerpDuration);
            // Falling: the foreground drops at once and the background trails after the delay,
            // exposing the lost part.
            backgroundLerpTween = background.DOFillAmount(percentage, lerpDuration).SetDelay(delay);
        }
    }
}
