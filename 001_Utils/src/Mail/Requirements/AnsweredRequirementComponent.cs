/*
 * A requirement that is met once a chosen incoming mail has been answered, optionally with one
 * particular answer. It caches the result on enable and listens to the mail's answered event while
 * enabled. It raises OnRequirementMetChanged only when the recomputed result differs from the
 * cached one.
 */
using System;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Mail.Requirements
{
    public class AnsweredRequirementComponent : RequirementComponent
    {
        public override Action<bool> OnRequirementMetChanged { get; set; }

        [SerializeField] private IncomingMail mail;
        [SerializeField] private int answerIndex;
        
        private bool requirementMet;

        private OutgoingMail OutgoingMail => mail.outgoingMail;

        public override bool RequirementMet => requirementMet;
        
        /// <summary>
        /// The event argument is ignored and the state is recomputed, so the answer-index condition
        /// is always included.
        /// </summary>
        private void VarChanged(bool newValue)
        {
            var next = CheckRequirement();
            if(next == requirementMet) return;
                    
            requirementMet = next;
            OnRequirementMetChanged?.Invoke(next);
        }

        private bool CheckRequirement()
        {
            // A negative answerIndex, or an outgoing mail with a single answer, accepts any reply.
            // Otherwise the reply's chosen index must match; for example, answerIndex 1 is met
            // only when answer 1 was sent.
            return mail != null && mail.Answered && (!OutgoingMail.HasMultipleAnswers || answerIndex < 0 || OutgoingMail.answerIndex == answerIndex);
        }
        
        public override string ToString()
        {
            return mail == null ? "Mail not set" : mail.name + " answered";
        }
        
        public override bool NeedsBrackets() { return false; }
        
        private void OnEnable()
        {
            // The state is cached without raising the event, so listeners only hear about changes
            // that happen after enable.
            requirementMet = CheckRequirement();

            Subscribe();
        }
        
        private void OnDisable()
        {
            UnSubscribe();
        }
        
        private void Subscribe()
        {
            if (mail != null)
            {
                mail.onAnsweredChanged += VarChanged;
            }
        }
        
        private void UnSubscribe()
        {            
            if (mail != null)
            {
                mail.onAnsweredChanged -= VarChanged;
            }
        }
    }
}
