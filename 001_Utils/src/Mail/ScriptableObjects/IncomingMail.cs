/*
 * Asset for one incoming mail and its lifecycle. It can wait for a requirement to be met, then for
 * an in-game counter to advance, then for a real-time delay. After that it is added to the unseen,
 * unanswered and unprinted lists in GameSettings and handed to the inbox. The Seen, Answered and
 * AttachmentPrinted setters raise change events that requirement components listen to, and Reset
 * clears that state and rebinds the trigger. OnEnable points the reply asset back at this mail so
 * the reply can mark it answered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using Utils;
using Utils.Localization;

namespace Mail.ScriptableObjects
{
    /// <summary>
    /// The incoming mail that is sent to the player 
    /// </summary>
    [CreateAssetMenu(menuName = "Mail/Incoming")]
    public class IncomingMail : ScriptableObject, IMail
    {
        public OutgoingMail outgoingMail;
        public bool hasAttachment;

        /// <summary>
        /// Each event is raised with the new value on every set, including the sets done by Reset,
        /// not only when the value changes.
        /// </summary>
        public Action<bool> onAnsweredChanged;
        public Action<bool> onSeenChanged;
        public Action<bool> onPrintedChanged;
        
        [SerializeField] private GameSettings gameSettings;
        [SerializeField] private CharacterData characterData;
        
        #region Sending
        [SerializeField] public bool hasTrigger;
        [SerializeField] private RequirementComponent trigger;

        [SerializeField] private bool hasRealtimeDelay;
        [SerializeField] private float realtimeDelayDuration;
        
        /// <summary>
        /// Picks which counter the send waits on: none, the total coffee count, the day number, or
        /// a designer-chosen IntVar.
        /// </summary>
        private enum InGameTimeDelay { NONE, COFFEE, DAY, VARIABLE }
        [SerializeField] private InGameTimeDelay inGameTimeDelayType;
        [SerializeField] private int inGameTimeDelayDuration;
        [SerializeField] private IntVar intVarInGameTimeDelay;
        #endregion

        [SerializeField] private bool isAngry;
        
        [SerializeField] private LocalizedString subject;
        [SerializeField] private LocalizedString text;

        [SerializeField] private bool hasAnswer;
        [SerializeField] private GameObject attachment;
        
        [SerializeField] private UnityEvent onMailAddedToInbox;
        [SerializeField] private UnityEvent onAttachmentPrinted;
        [SerializeField] private UnityEvent onFirstSeen;
        
        public bool IsAngry => isAngry;
        public string CurrentSubject => LocalizationUtils.GetLocalizedStringImmediate(subject);
        public string Text => LocalizationUtils.GetLocalizedStringImmediate(text);
        public string Date => gameSettings.Date;
        public Sprite Icon => characterData.Icon;
        public Sprite MailIcon => characterData.MailIcon;
        public string Sender => characterData.CharacterName;
        public string SenderMail => characterData.Mail;
        public string Signature => characterData.Signature;
        public string Receiver => gameSettings.PlayerName;
        public string FullSender => Sender + " <" + SenderMail + ">";
        public bool HasAnswer => hasAnswer;
        /// <summary>
        /// Answerable and AttachmentPrintable turn false once the matching action has been done.
        /// </summary>
        public bool Answerable => hasAnswer && !Answered;
        public bool AttachmentPrintable => hasAttachment && !attachmentPrinted;
        public bool Seen
        {
            get => seen; 
            private set
            {
                // The non-short-circuit & is still true only on a false-to-true change, so
                // onFirstSeen fires once per seen cycle. Reset setting the flag to false allows it
                // to fire again.
                if (!seen & value) onFirstSeen.Invoke();
                seen = value; 
                onSeenChanged?.Invoke(value);
            }
        }

        public bool Answered
        {
            get => answered; 
            private set
            {
                answered = value;    
                onAnsweredChanged?.Invoke(value);
            }
        }
        public bool AttachmentPrinted
        {
            get => attachmentPrinted;
            private set
            {
                attachmentPrinted = value;
                onPrintedChanged?.Invoke(value);
                
                // The UnityEvent fires only when the value is set to true, so Reset's false does
                // not replay print effects.
                if (value) onAttachmentPrinted.Invoke();
            }
        }

        private bool seen;
        private bool answered;
        private bool attachmentPrinted;
        private int inGameTimeDelaySendValue;
        private Sigtrap.Relays.IRelayBinding inGameTimeDelayBinding;

        private void OnEnable()
        {
            // Only mails that have an answer point their reply asset back here.
            // OutgoingMail.SendMail uses that link to mark this mail answered.
            if(hasAnswer) outgoingMail.IncomingMail = this;
            
            SubscribeTrigger();
        }

        private void OnDisable()
        {
            UnsubscribeTrigger();
        }

        public void Reset()
        {
            Seen = false;
            Answered = false;
            AttachmentPrinted = false;
            
            // Disables any pending counter listener and clears the target, so a reset mail does
            // not send because of an earlier delay.
            inGameTimeDelayBinding?.Enable(false);
            inGameTimeDelayBinding = null;
            inGameTimeDelaySendValue = 0;

            // Unsubscribing first keeps TriggerChanged from being registered twice. If
            // TriggerChanged had already unsubscribed, this re-arms the trigger.
            UnsubscribeTrigger();
            SubscribeTrigger();
        }
        
        public void MarkAsSeen()
        {
            // The guard stops repeated calls from touching the tracking lists or firing the events
            // again.
            if(Seen) return;

            gameSettings.UnseenMails.Remove(this);
            Seen = true;
        }

        public void MarkAsAnswered()
        {
            if (Answered) return;

            gameSettings.UnansweredMails.Remove(this);
            if (isAngry) gameSettings.UnansweredAngryMails.Remove(this);
                
            Answered = true;
        }

        public GameObject PrintAttachment()
        {
            // Printing again returns the same attachment without changing any state or raising
            // events.
            if (AttachmentPrinted) return attachment;
            
            gameSettings.UnseenAttachments.Remove(this);
            AttachmentPrinted = true;
            return attachment;
        }

        #region Triggers

        private void SubscribeTrigger()
        {
            if(hasTrigger) trigger.OnRequirementMetChanged += TriggerChanged;
        }
        private void UnsubscribeTrigger()
        {
            if(hasTrigger) trigger.OnRequirementMetChanged -= TriggerChanged;
        }

        /// <summary>
        /// The mail is sent only on a transition to met, and then listening stops, so it is
        /// dispatched once per subscription.
        /// </summary>
        private void TriggerChanged(bool dispatchMail)
        {
            if(!dispatchMail) return;

            TriggerMail();
            UnsubscribeTrigger();
        }

        /// <summary>
        /// Can also be called directly to start sending without a trigger. The delay type decides
        /// whether the mail goes out at once or waits on a counter.
        /// </summary>
        public void TriggerMail()
        {
            switch (inGameTimeDelayType)
            {
                case InGameTimeDelay.NONE:
                    SendMail();
                    break;
                case InGameTimeDelay.COFFEE:
                    SetupInGameTimeDelay(gameSettings.CoffeeCounterTotal);
                    break;
                case InGameTimeDelay.DAY:
                    SetupInGameTimeDelay(gameSettings.DayNumber);
                    break;
                case InGameTimeDelay.VARIABLE:
                    SetupInGameTimeDelay(intVarInGameTimeDelay);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetupInGameTimeDelay(IntVar variable)
        {
            // The target is the counter's current value plus the duration. For example, day 3 with
            // a duration of 2 sends once the day reaches 5 or more.
            inGameTimeDelaySendValue = variable.Value + inGameTimeDelayDuration;
            inGameTimeDelayBinding = variable.BindListener(x =>
            {
                // The listener sees every change and sends on the first value at or above the
                // target, then disables its own binding.
                if(x < inGameTimeDelaySendValue) return;
            
                SendMail();
                inGameTimeDelayBinding.Enable(false);
            });
        }

        #endregion

        private void SendMail()
        {
            // The real-time delay applies only when both the global setting and this mail enable
            // it. The coroutines run on the inbox object because a ScriptableObject cannot start
            // coroutines.
            if(gameSettings.SendMailsDelayed && hasRealtimeDelay) Inbox.instance.StartCoroutine(SendMailDelayed());
            else Inbox.instance.StartCoroutine(AddMailToInbox());
        }

        private IEnumerator SendMailDelayed()
        {
            yield return new WaitForSeconds(realtimeDelayDuration);
            Inbox.instance.StartCoroutine(AddMailToInbox());
        }
        private IEnumerator AddMailToInbox()
        {
            // The mail is held back 5 seconds if the day-end screen is showing, and this is
            // checked only once.
            if (gameSettings.DayEndScreenDisplayed.Value) yield return new WaitForSeconds(5f);
            
            // The GameSettings tracking lists are updated before onMailAddedToInbox fires and
            // before the inbox receives the mail.
            gameSettings.UnseenMails.Add(this);
            if (hasAnswer)
            {
                gameSettings.UnansweredMails.Add(this);
                if (isAngry) gameSettings.UnansweredAngryMails.Add(this);
            }

            if (hasAttachment) gameSettings.UnseenAttachments.Add(this);


            onMailAddedToInbox?.Invoke();
            Inbox.instance.AddMail(this);
        }
    }
}
