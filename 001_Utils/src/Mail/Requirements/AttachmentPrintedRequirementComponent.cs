/*
 * A requirement that is met once the chosen incoming mail's attachment has been printed. It caches
 * the state on enable and follows the mail's printed event while enabled. It raises
 * OnRequirementMetChanged only when the recomputed state flips.
 */
using System;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Mail.Requirements
{
    public class AttachmentPrintedRequirementComponent : RequirementComponent
    {
        public override Action<bool> OnRequirementMetChanged { get; set; }

        [SerializeField] private IncomingMail mail;
        
        private bool requirementMet;
        
        public override bool RequirementMet => requirementMet;
        
        /// <summary>
        /// The state is recomputed rather than taken from the argument. Returning early on no
        /// change means a repeated notification with the same result raises nothing.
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
            return mail != null && mail.AttachmentPrinted;
        }
        
        public override string ToString()
        {
            return mail == null ? "Mail not set" : mail.name + " printed";
        }
        
        public override bool NeedsBrackets() { return false; }
        
        private void OnEnable()
        {
            // The initial state is set silently. If a reset mail later flips it back to false,
            // that is reported as a change.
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
                mail.onPrintedChanged += VarChanged;
            }
        }
        
        private void UnSubscribe()
        {            
            if (mail != null)
            {
                mail.onPrintedChanged -= VarChanged;
            }
        }
    }
}
