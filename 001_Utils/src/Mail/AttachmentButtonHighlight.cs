/*
 * Draws attention to the selected mail's attachment button while its attachment is printable but
 * not yet printed. After a delay, a large circle shrinks to nothing and hides. The button then
 * punches in scale with a sound, and when that intro finishes, an endless loop punches the button
 * again after each one-second pause. Each mail change either restarts or rewinds the intro, and it
 * pauses the loop.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using Mail.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;
using Utils.Audio;

namespace Mail
{
    public class AttachmentButtonHighlight : MonoBehaviour
    {
        [SerializeField] private IncomingMailReader selectedMail;
        [Header("Settings")]
        [SerializeField] private float circleShrinkDuration = 0.4f;
        [SerializeField] private float scaleButtonStrength = 0.1f;
        [SerializeField] private float scaleButtonDuration = 0.2f;
        [SerializeField] private float delay = 0.3f;
        [SerializeField] private Image circle;
        [SerializeField] private RectTransform attachmentButton;
        [SerializeField] private OneShotAudio scaleUpAudio;

        private Sequence sequence;
        private Sequence scalingLoop;

        private void Awake()
        {
            sequence = DOTween.Sequence()
                .SetDelay(delay)
                .Append(circle.transform.DOScale(Vector3.zero, circleShrinkDuration).SetEase(Ease.Linear)
                    .OnComplete(() => circle.gameObject.SetActive(false)))
                .Insert(circleShrinkDuration, attachmentButton.DOPunchScale(Vector3.one * scaleButtonStrength, scaleButtonDuration, 0, 0f))
                .InsertCallback(circleShrinkDuration, () => AudioManager.Instance.Play(scaleUpAudio))
                .OnComplete(() => scalingLoop.Restart())
                .SetAutoKill(false)
                .Pause();
            scalingLoop = DOTween.Sequence()
                .AppendInterval(1f)
                .Append(attachmentButton.DOPunchScale(Vector3.one * scaleButtonStrength, scaleButtonDuration, 0, 0f))
                .SetLoops(-1)
                .SetAutoKill(false)
                .Pause();
            // Invoked on bind and on each enable, so a mail selected while the bubble was closed is
            // checked when it opens.
            selectedMail.AutoBindListener(OnMailChanged, ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE, ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
        }

        private void OnMailChanged()
        {
            if (selectedMail.Value == null)
            {
                return;
            }
            // The circle acts as the switch for the whole effect: it is visible only for a
            // printable attachment that has not been printed.
            circle.gameObject.SetActive(selectedMail.Value.AttachmentPrintable && !selectedMail.Value.AttachmentPrinted);
            if (circle.gameObject.activeSelf)
            {
                // Returns the circle to its large starting size, since a finished intro leaves it
                // at zero scale.
                circle.transform.localScale = Vector3.one * 30f;
                sequence.Restart();
            }
            else
            {
                // Stops an intro still playing for the previous mail, so it does not start the loop.
                sequence.Rewind();
            }
            // Pausing here means the loop only runs again when a restarted intro reaches its
            // completion callback.
            scalingLoop.Pause();
        }
    }
}
