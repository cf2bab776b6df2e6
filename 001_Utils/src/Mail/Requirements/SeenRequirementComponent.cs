/*
 * A requirement that is met once the chosen incoming mail has been seen. It caches the state on
 * enable and follows the mail's seen event while enabled. It raises OnRequirementMetChanged only
 * when the recomputed state differs from the cache.
 */
using System;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Mail.Requirements
{
    public class SeenRequirementComponent : RequirementComponent
    {
        public override Action<bool> OnRequirementMetChanged { get; set; }

        [SerializeField] private IncomingMail mail;
        
        private bool requirementMet;
        
        public override bool RequirementMet => requirementMet;
        
        /// <summary>
        /// The state is recomputed and compared with the cache, so the repeated seen events that
        /// Reset and the setter raise only reach listeners on a real flip.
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
            return mail != null && mail.Seen;
        }
        
        public override string ToString()
        {
            return mail == null ? "Mail not set" : mail.name + " seen";
        }
        
        public override bool NeedsBrackets() { return false; }
        
        private void OnEnable()
        {
            // The state is cached before subscribing, so the first event is compared against the
            // mail's state at enable time.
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
                mail.onSeenChanged += VarChanged;
            }
        }
        
        private void UnSubscribe()
        {            
            if (mail != null)
            {
                mail.onSeenChanged -= VarChanged;
            }
        }
    }
}
