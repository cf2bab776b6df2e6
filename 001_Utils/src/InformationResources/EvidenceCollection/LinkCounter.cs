/*
 * Shows a progress bar and a "current / max" count of exposed evidence links. Callers raise the
 * maximum with AddToMax and the count with IncreaseExposed, then call UpdateText, which recomputes
 * the fraction. If the panel is not yet fully visible, UpdateText fades it in first and the fade's
 * completion fills the bar; otherwise the bar fills immediately. When a foreground fill ends full,
 * the counter text hides, the bar recolours, the panel pulses and a sound plays.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils.Audio;

namespace InformationResources.EvidenceCollection
{
    public class LinkCounter : MonoBehaviour
    {
        private const string TextFormat = "{0} / {1}";
        
        [SerializeField] private TextMeshProUGUI evidences;
        [SerializeField] private TextMeshProUGUI exposed;
        [SerializeField] private Image foreground;
        [SerializeField] private Image background;
        
        [SerializeField] private float lerpDuration;
        [SerializeField] private float delayDuration;
        [SerializeField] private float fadeInDuration;
        
        [SerializeField] private Color exposedColor;

        [SerializeField] private OneShotAudio barIsFullAudio;

        private CanvasGroup canvasGroup;
        
        private float percentage;
        private int max;
        private int current;
        private Tween fadeIn;

        public void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            foreground.fillAmount = 0;
            background.fillAmount = 0;

            // The fade is built paused and not auto-killed, so UpdateText can restart it on any
            // call made while the panel is still not fully visible.
            fadeIn = canvasGroup.DOFade(1f, fadeInDuration)
                                .SetAutoKill(false)
                                .SetDelay(lerpDuration)
                                .Pause()
                                .OnComplete(FillProgress);
        }

        public void AddToMax(int count)
        {
            max += count;
        }
        
        public void IncreaseExposed(int value = 1)
        {
            current += value;
        }

        public void UpdateText()
        {
            // The float cast keeps the fraction, so 3 of 4 gives 0.75 rather than 0. If max is
            // still zero, the division gives infinity, or NaN when current is also zero.
            percentage = (float)current / max;

            evidences.SetText(TextFormat, current, max);
            
            // While alpha is below 1, restarting the fade postpones FillProgress until the fade
            // completes.
            if (canvasGroup.alpha < 1)
                fadeIn.Restart();
            else FillProgress();
        }

        private void FillProgress()
        {
            // The foreground waits delayDuration before filling while the background starts at
            // once, so the background bar leads and the foreground catches up.
            foreground.DOFillAmount(percentage, lerpDuration)
                      .SetDelay(delayDuration)
                      .OnComplete(() =>
                      {
                          // This is tested when the tween completes, so the full-bar effects run
                          // whenever a fill ends at 1 or more.
                          if (foreground.fillAmount >= 1)
                          {
                              evidences.gameObject.SetActive(false);
                              foreground.DOColor(exposedColor, 0.3f);
                              transform.DOPunchScale(Vector3.one * 0.1f, 0.5f);
                              exposed.DOFade(1f, 0.4f);
                              AudioManager.Instance.Play(barIsFullAudio);
                          }
                      });
            background.DOFillAmount(percentage, lerpDuration);
        }
    }
}
