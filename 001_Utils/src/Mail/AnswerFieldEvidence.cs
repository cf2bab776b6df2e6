/*
 * Handles one evidence slot inside an answer field. The player drops evidence from the cursor, and
 * the slot accepts it only when the category matches and no other slot of the same answer already
 * holds it. Accepted evidence is written into the cached answers of the selected mail's outgoing
 * drag-and-drop answer, keyed by answer and evidence index, and the slot's UI mirrors that cache.
 * Initialize must run before any drop or hover, because it sets the indices, colours and tweens
 * the other methods rely on. Rejections, and an answer-rejected event on an empty slot, flash the
 * background and play the denied sound.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using Mail.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Audio;
using Utils.Moduls;

namespace Mail
{
    public class AnswerFieldEvidence : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Variables")]
        [SerializeField] private Plugins.ScriptableVariables.Generated.IncomingMail.IncomingMailReader selectedMail;
        [SerializeField] private EventReader onAnswerRejected;
        [SerializeField] private OneShotAudio audioOnAccepted;
        [SerializeField] private OneShotAudio audioOnDenied;
        [Header("References")]
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Image background;
        [SerializeField] private Image frame;
        [SerializeField] private Image highlightFrame;
        [SerializeField] private Button deleteButton;
        [SerializeField] private VfxScaleModule scaleModule;
        [Header("Settings")]
        [SerializeField] private Color rejectColor;
        [SerializeField] private float scrollViewJumpOffset = 200f;

        private int answerIndex;
        private int evidenceIndex;
        private SO.CategoryType category;
        private Color emptyColor;
        private Color defaultBackgroundColor;
        private Sequence scaleUpSequence;
        private Tween errorBackgroundTween;

        private OutgoingMail Mail => selectedMail.Value.outgoingMail;
        /// <summary>
        /// This is a direct cast, so the selected mail's current answer must be a
        /// DragAndDropAnswer; otherwise every access throws InvalidCastException.
        /// </summary>
        private DragAndDropAnswer Answer => (DragAndDropAnswer) Mail.CurrentAnswer;
        /// <summary>
        /// Emptiness is read from the delete button rather than a separate flag, so every path that
        /// fills or clears the slot must also set the button's interactable state.
        /// </summary>
        private bool HasEvidence => deleteButton.interactable;
        private AnswerField answerField;

        public bool TryGetEvidenceData(out SO.EvidenceData data)
        {
            return Answer.GetCachedAnswer(answerIndex,evidenceIndex, out data);
        }

        private void Awake()
        {
            onAnswerRejected.AutoBindListener(OnAnswerRejected, ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE);
        }

        public void Initialize(AnswerField answerField, int answerIndex, int evidenceIndex, SO.CategoryType category)
        {
            this.answerField = answerField;
            this.answerIndex = answerIndex;
            this.evidenceIndex = evidenceIndex;
            this.category = category;
            emptyColor = category.Color;
            // The frame takes the category hue but keeps its own configured alpha. For example,
            // category (1,0,0,1) with frame alpha 0.3 gives (1,0,0,0.3), and AddEvidence later
            // switches to the full category colour.
            emptyColor.a = frame.color.a;
            frame.color = emptyColor;
            Color highlightColor = category.Color;
            highlightColor.a = highlightFrame.color.a;
            highlightFrame.color = highlightColor;
            // Captured before CreateTweens because the error sequence stores this colour, at
            // creation, as the value it fades back to.
            defaultBackgroundColor = background.color;
            CreateTweens();
            deleteButton.interactable = false;
            // Restores evidence already cached for this slot, so a newly initialized field shows
            // earlier choices.
            if (Answer.GetCachedAnswer(this.answerIndex, this.evidenceIndex, out SO.EvidenceData evidence))
            {
                AddEvidence(evidence);
            }
        }

        public void OnDrop(PointerEventData eventData)
        {
            TryAddEvidenceToAnswerField();
        }

        public void ClearEvidence()
        {
            // Writes null into this slot's cache entry so the cached answer and the UI both treat
            // the slot as empty.
            Answer.AddCachedAnswer(answerIndex, evidenceIndex, null);
            text.text = "";
            deleteButton.interactable = false;
            frame.color = emptyColor;
        }

        private void TryAddEvidenceToAnswerField()
        {
            if (!Evidence.EvidenceSelectedCursor.Instance.TryGetEvidence(out Evidence.Evidence evidence))
            {
                return;
            }
            // The highlight is dropped and the cursor emptied before any check, so a rejected
            // piece is used up rather than left on the cursor.
            HighlightField(false);
            Evidence.EvidenceSelectedCursor.Instance.RemoveEvidence();
            if (!HasSameCategory(evidence))
            {
                OnEvidenceRejected(evidence.EvidenceData);
                return;
            }
            // Checked across every slot of this answer index. The error flash plays on the slot
            // the field reports as already holding the evidence, not on this one, and nothing is
            // stored.
            if (IsAlreadySelected(evidence))
            {
                if (answerField.TryGetDuplicate(evidence.EvidenceData, out AnswerFieldEvidence duplicate))
                {
                    duplicate.OnDuplicateEvidenceRejected(evidence.EvidenceData);
                }
                return;
            }
            OnEvidenceAccepted(evidence.EvidenceData);
        }

        private void OnEvidenceAccepted(SO.EvidenceData evidence)
        {
            Answer.AddCachedAnswer(answerIndex, evidenceIndex, evidence);
            AddEvidence(evidence);
            AudioManager.Instance.Play(audioOnAccepted);
        }

        private void OnEvidenceRejected(SO.EvidenceData evidence)
        {
            HighlightError();
        }

        private bool HasSameCategory(Evidence.Evidence evidence)
        {
            return evidence.EvidenceData.category == category;
        }

        private bool IsAlreadySelected(Evidence.Evidence evidence)
        {
            return Answer.GetCachedAnswers(answerIndex).Contains(evidence.EvidenceData);
        }

        private void OnDuplicateEvidenceRejected(SO.EvidenceData evidence)
        {
            HighlightError();
        }

        private void AddEvidence(SO.EvidenceData evidenceData)
        {
            text.text = evidenceData.Heading;
            deleteButton.interactable = true;
            frame.color = category.Color;
        }

        private void OnAnswerRejected()
        {
            // Only empty slots react, so filled slots stay still while empty ones scroll into view
            // and flash.
            if (HasEvidence)
            {
                return;
            }
            ScrollToAnswers();
            HighlightError();
        }

        private void HighlightError()
        {
            scaleModule.Scale(false);
            // Restart replays the paused red-then-default background sequence from its beginning,
            // 0.4 s in total, even if an earlier flash is still running.
            errorBackgroundTween.Restart();
            AudioManager.Instance.Play(audioOnDenied);
        }

        private void ScrollToAnswers()
        {
            // Forces a layout pass so the positions read below are current. The method expects a
            // ScrollRect above this object whose viewport's first child is the content.
            Canvas.ForceUpdateCanvases();
            ScrollRect scrollView = GetComponentInParent<ScrollRect>();
            RectTransform content = scrollView.viewport.GetChild(0).GetComponent<RectTransform>();
            // This is the content's y minus this slot's y, both in scroll-view space, minus the
            // offset. For example, content at 300, slot at -500 and offset 200 give 600; a
            // negative result is clamped to 0, the top.
            float y = scrollView.transform.InverseTransformPoint(content.position).y - scrollView.transform.InverseTransformPoint(transform.position).y - scrollViewJumpOffset;
            content.anchoredPosition = new Vector2(0f, y < 0 ? 0 : y);
        }

        private void CreateTweens()
        {
            // Both sequences are paused with auto-kill off so they survive playback and can be
            // replayed. The highlight grows the slot by 0.02 relative to its scale and fades the
            // highlight frame in over 0.2 s.
            scaleUpSequence = DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one * 0.02f, 0.2f).SetRelative())
                .Join(highlightFrame.DOFade(1f, 0.2f))
                .SetAutoKill(false)
                .Pause();
            errorBackgroundTween = DOTween.Sequence()
                .Append(background.DOColor(rejectColor, 0.2f))
                .Append(background.DOColor(defaultBackgroundColor, 0.2f))
                .SetAutoKill(false)
                .Pause();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!Evidence.EvidenceSelectedCursor.Instance.TryGetEvidence(out Evidence.Evidence evidence)
                || !HasSameCategory(evidence))
            {
                return;
            }
            if (TryGetEvidenceData(out SO.EvidenceData currentEvidence))
            {
                // No highlight when the hovered slot already holds the exact evidence on the
                // cursor.
                if (currentEvidence == evidence.EvidenceData) { return; }
            }
            HighlightField(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HighlightField(false);
        }

        private void HighlightField(bool isHighlight)
        {
            if (isHighlight)
            {
                scaleUpSequence.Restart();
                return;
            }
            scaleUpSequence.PlayBackwards();
        }
    }
}
