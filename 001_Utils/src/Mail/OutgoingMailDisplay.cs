/*
 * Shows the reply draft for the selected incoming mail: a header with logo, sender, date, receiver
 * and subject, then a body of text prefabs with answer fields between them. Listeners bound in
 * Awake drive it: a new selected mail rebuilds the reply, the show flag toggles the object, the
 * send event sends the reply and clears the selection, and the coffee-empty event brings up the
 * day-over message. For an unseen mail with several answers, a foreground blocker covers the body
 * until a subject is picked in the dropdown, which calls OnSubjectChanged. Three tweens are built
 * once, paused and kept alive, then replayed with Restart or PlayBackwards.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using Utils;
using Utils.Localization;
using Utils.UI;

namespace Mail
{
    public class OutgoingMailDisplay : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField] private BoolWriter showOutgoingMailDisplay;
        [SerializeField] private IncomingMailWriter selectedMail;
        [SerializeField] private EventWriter onSubjectChanged;
        [SerializeField] private BoolWriter bubbleOpen;
        [SerializeField] private EventReader onAnswerWasSend;
        [SerializeField] private EventReader onCoffeeEmpty;
        
        [Header("References")]
        [SerializeField] private Image logo;
        [SerializeField] private TextMeshProUGUI sender;
        [SerializeField] private TextMeshProUGUI date;
        [SerializeField] private TextMeshProUGUI receiver;
        [SerializeField] private Scrollbar scrollbar;
        [SerializeField] private VerticalLayoutGroup layoutGroup;
        [SerializeField] private GameObject singleSubject;
        [SerializeField] private TextMeshProUGUI singleSubjectText;
        [SerializeField] private CustomTMPDropdown dropdown;
        [SerializeField] private Image foregroundBlocker;
        [SerializeField] private RectTransform dayOverMessage;
        [SerializeField] private Transform content;
        
        [Header("Localization")]
        [SerializeField] private LocalizedString emptySubjectDescription;
        
        [Header("Prefabs")]
        [SerializeField] private TextMeshProUGUI textPrefab;
        [SerializeField] private AnswerField answerFieldPrefab;

        private Tween hideForegroundBlocker;
        private Tween scaleContent;
        private Sequence scaleDayOverMessage;
        
        /// <summary>
        /// Null when there is no selected mail or its value is null; most methods below dereference
        /// it unchecked, so they expect a selected mail.
        /// </summary>
        private Mail.ScriptableObjects.OutgoingMail CurrentMail => selectedMail?.Value == null
            ? null
            : selectedMail.Value.outgoingMail;

        /// <summary>
        /// The explicit cast throws an InvalidCastException if the current answer is of any type
        /// other than DragAndDropAnswer.
        /// </summary>
        private Mail.ScriptableObjects.DragAndDropAnswer CurrentAnswer => (Mail.ScriptableObjects.DragAndDropAnswer) CurrentMail.CurrentAnswer;

        private void Awake()
        {
            // Tweens are built before any listener is bound, so every handler that plays them
            // finds them in place.
            CreateTweens();

            onCoffeeEmpty.AutoBindListener(OnCoffeeEmpty);
            showOutgoingMailDisplay.AutoBindListener((show) =>
            {
                if (show)
                {
                    Show();
                    
                    TryDisplaySubjectDropdown();
                }
                else
                {
                    Hide();
                }
            }, callMode: ScriptableVarUtils.CallMode.NEVER);
            selectedMail.AutoBindListener(ChangeMail);
            onAnswerWasSend.AutoBindListener(SendAnswer);
        }

        private void CreateTweens()
        {
            foregroundBlocker.enabled = true;
            
            // Restart squashes the blocker from full size to zero height in 0.2 s, uncovering the
            // body; PlayBackwards grows it back to cover it. Disabling auto-kill keeps the tween
            // reusable.
            hideForegroundBlocker = foregroundBlocker.transform.DOScale(new Vector3(1.0f, 0.0f, 1.0f), 0.2f).From(Vector3.one).SetAutoKill(false).Pause();
            scaleContent = layoutGroup.transform.DOScale(Vector3.one, 0.1f).From(new Vector3(1.0f, 0.0f, 1.0f)).SetAutoKill(false).Pause();
            // Waits 0.2 s, then pops the day-over message up from zero scale with an OutBack
            // overshoot.
            scaleDayOverMessage = DOTween.Sequence().AppendInterval(0.2f).Append(dayOverMessage.DOScale(Vector3.one, 0.2f).From(Vector3.zero).SetEase(Ease.OutBack)).SetAutoKill(false).Pause();
        }

        /// <summary>
        /// Example: on the first pick of index 2 for an unseen three-answer mail during the day,
        /// the first branch plays the blocker backwards, then the second branch restarts it, so it
        /// ends up collapsed; the mail is marked seen and the body is built. When the day is over,
        /// the blocker instead stays up and the day-over message replays.
        /// </summary>
        public void OnSubjectChanged(int index)
        {
            if (Utils.GameSettings.Instance.IsDayOver || (!CurrentMail.seen && CurrentMail.HasMultipleAnswers))
            {
                hideForegroundBlocker.PlayBackwards();
                foregroundBlocker.raycastTarget = true;

                if (Utils.GameSettings.Instance.IsDayOver)
                {
                    scaleDayOverMessage.Restart();
                }
            }

            // Picking the same subject again on a seen mail does nothing: no rebuild and no change
            // event.
            if (CurrentMail.answerIndex == index && CurrentMail.seen)
            {
                return;
            }
            
            CurrentMail.answerIndex = index;

            if (!Utils.GameSettings.Instance.IsDayOver && (!CurrentMail.seen && CurrentMail.HasMultipleAnswers))
            {
                hideForegroundBlocker.Restart();
                foregroundBlocker.raycastTarget = false;
            }

            // Set before DisplayAnswer so it builds the body instead of stopping after the header.
            CurrentMail.seen = true;
            DisplayAnswer();
            
            onSubjectChanged.Dispatch();
        }

        private void TryDisplaySubjectDropdown()
        {
            // The dropdown is highlighted only while a multi-answer mail still waits for its first
            // subject choice.
            if (selectedMail.Value == null || CurrentMail == null || !CurrentMail.HasMultipleAnswers || CurrentMail.seen)
            {
                return;
            }
                
            dropdown.HighlightIfEmpty();
        }

        private void ChangeMail(Mail.ScriptableObjects.IncomingMail mail)
        {
            // Resetting the show flag hides the old reply; a null or unanswerable mail leaves the
            // old content in the layout.
            showOutgoingMailDisplay.Value = false;
            if (mail != null && mail.Answerable)
            {
                if (CurrentMail.HasMultipleAnswers)
                {
                    // Each answer subject becomes a dropdown option, and a selection goes to
                    // OnSubjectChanged.
                    dropdown.AddOptions(CurrentMail.AnswerSubjects, OnSubjectChanged);
                }
                
                DisplayAnswer();
            }
        }

        private void SendAnswer()
        {
            // The mail is sent before the selection is cleared, because CurrentMail reads through
            // selectedMail.
            CurrentMail.SendMail();
            bubbleOpen.Value = false;
            selectedMail.Value = null;
        }

        private void OnEnable()
        {
            if (CurrentMail == null)
            {
                return;
            }
            
            // The blocker is shown while a subject choice is pending or once the day is over.
            foregroundBlocker.gameObject.SetActive((!CurrentMail.seen && CurrentMail.HasMultipleAnswers) || GameSettings.Instance.IsDayOver);
            
            if (Utils.GameSettings.Instance.IsDayOver)
            {
                OnCoffeeEmpty();
                return;
            }
            
            dayOverMessage.gameObject.SetActive(false);
        }

        private void OnCoffeeEmpty()
        {
            foregroundBlocker.gameObject.SetActive(true);
            dayOverMessage.gameObject.SetActive(true);

            // The blocker grows back only if an earlier Restart left it squashed.
            if (foregroundBlocker.transform.localScale != Vector3.one)
            {
                hideForegroundBlocker.PlayBackwards();
                foregroundBlocker.raycastTarget = true;
            }

            scaleDayOverMessage.Restart();
        }

        private void Show()
        {
            gameObject.SetActive(true);
            foregroundBlocker.gameObject.SetActive((!CurrentMail.seen && CurrentMail.HasMultipleAnswers) || GameSettings.Instance.IsDayOver);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void DisplayAnswer()
        {
            foreach (Transform subTransform in layoutGroup.transform)
            {
                // Destroy is deferred to the end of the frame, so old children sit beside the new
                // ones until then.
                Destroy(subTransform.gameObject);
            }
            
            DisplayHeader();

            // An unseen multi-answer mail gets only its header; the body stays empty under the
            // blocker until a subject is chosen.
            if (CurrentMail.HasMultipleAnswers && !CurrentMail.seen)
            {
                scrollbar.value = 1.0f;
                content.localPosition = Vector3.zero;
                return;
            }

            // A single-answer mail counts as seen the first time it is shown.
            CurrentMail.seen = true;
            DisplayContent();
            ScaleContent();
            scrollbar.value = 1.0f;
            content.localPosition = Vector3.zero;
        }

        private void ScaleContent()
        {
            // A single-answer body appears at full size at once; a multi-answer body grows from
            // zero height over 0.1 s.
            if (!CurrentMail.HasMultipleAnswers)
            {
                layoutGroup.transform.localScale = Vector3.one;
                return;
            }
            
            scaleContent.Restart();
        }

        private void DisplayHeader()
        {
            if (CurrentMail.HasMultipleAnswers)
            {
                singleSubject.gameObject.SetActive(false);
                dropdown.gameObject.SetActive(true);
                
                if (!CurrentMail.seen)
                {
                    // Snaps the blocker to full cover and shows the localized placeholder until a
                    // subject is chosen.
                    ResetForegroundBlocker();
                    dropdown.SetText(LocalizationUtils.GetLocalizedStringImmediate(emptySubjectDescription));
                }
                else
                {
                    dropdown.SetSelected(CurrentMail.answerIndex);
                }
            }
            else
            {
                singleSubject.gameObject.SetActive(true);
                dropdown.gameObject.SetActive(false);
                singleSubjectText.text = CurrentAnswer.Subject;
            }
            
            logo.sprite = CurrentMail.Icon;
            sender.text = CurrentMail.FullSender;
            date.text = CurrentMail.Date;
            receiver.text = CurrentMail.Receiver;
        }

        private void ResetForegroundBlocker()
        {
            foregroundBlocker.gameObject.SetActive(true);
            foregroundBlocker.transform.localScale = Vector3.one;
            foregroundBlocker.raycastTarget = true;
        }
        
        private void DisplayContent()
        {
            // Text i is followed by answer field i while fields remain, e.g. 3 texts and 2 fields
            // give T0 F0 T1 F1 T2, then the signature. Fields beyond the text count are never
            // created.
            for (int i = 0; i < CurrentAnswer.TextCount; i++)
            {
                DisplayText(CurrentAnswer.GetText(i)); 
                
                if (i < CurrentAnswer.AnswerFieldCount)
                {
                    CreateAnswerField(i);
                }
            }

            // The leading line breaks set the signature apart from the body.
            DisplayText($"\n\n\n{CurrentMail.Signature}");
        }

        private void DisplayText(string text)
        {
            Instantiate(textPrefab, layoutGroup.transform).text = text;
        }

        private void CreateAnswerField(int answerIndex)
        {
            // The field gets its position among the answer's fields as its index.
            Instantiate(answerFieldPrefab, layoutGroup.transform).Initialize(answerIndex);
        }
    }
}
