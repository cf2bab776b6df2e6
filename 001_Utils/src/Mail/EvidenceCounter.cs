/*
 * Shows a "current/max" count in a text label and punches the label's scale whenever the
 * answer-rejected event fires. Setup must be called first, because it fetches the label that
 * Increase and Reset write to.
 */
using DG.Tweening;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;

namespace Mail
{
    public class EvidenceCounter : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField] private EventReader onAnswerRejected;
        [Header("Settings")]
        [SerializeField] private float pulseStrength = 1f;
        [SerializeField] private float pulseDuration = 0.4f;
        [SerializeField] private int pulseVibrato = 2;

        private int currentCount;
        private int maxCount;
        private TextMeshProUGUI text;
        private Sequence bounceSequence;

        private void Awake()
        {
            ConstructBounceSequence();
            onAnswerRejected.AutoBindListener(Bounce);
        }

        public void Setup(int currentCount, int maxCount, Color color)
        {
            text = GetComponent<TextMeshProUGUI>();
            text.color = color;
            this.maxCount = maxCount;
            this.currentCount = currentCount;
            // For example, Setup(1, 3, …) shows "1/3", and one Increase then shows "2/3".
            RefreshText();
        }

        public void Increase()
        {
            currentCount++;
            RefreshText();
        }

        public void Reset()
        {
            currentCount = 0;
            RefreshText();
        }

        private void RefreshText()
        {
            text.text = currentCount.ToString() + "/" + maxCount.ToString();
        }

        private void Bounce()
        {
            // Rewinding first snaps back to the starting scale, so a rejection during a running
            // bounce starts a fresh pulse.
            bounceSequence.Rewind();
            bounceSequence.Play();
        }

        private void ConstructBounceSequence()
        {
            // Kept paused and not auto-killed so the same punch can be replayed for every
            // rejection.
            bounceSequence = DOTween.Sequence()
                .Append(transform.DOPunchScale(Vector3.one * pulseStrength, pulseDuration, pulseVibrato, 1))
                .SetAutoKill(false)
                .Pause();
        }
    }
}
