/*
 * Variable component driven by a requirement. It subscribes to the requirement's change event and,
 * on binding, feeds the current result through OnRequirementMetChanged. With disableWhenMet set, a
 * met result unsubscribes it. Subclasses can override the handler to act on the result.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class ConditionalBoolVarComponent<T, TVar> : ConditionalVarComponent<T, TVar>
        where TVar : ScriptableVar<T>
    {
        [SerializeField]
        private RequirementComponent requirement;

        [SerializeField]
        private bool disableWhenMet;

        /// <summary>
        /// Guards Subscribe and Unsubscribe so repeated calls add or remove the handler only once.
        /// </summary>
        private bool subscribed;

        protected override bool CanBind => requirement != null;

        protected override void CalculateRuntimeValue()
        {
            OnRequirementMetChanged(requirement.RequirementMet);
        }

        protected virtual void OnRequirementMetChanged(bool requirementMet)
        {
            if (disableWhenMet && requirementMet)
            {
                Unsubscribe();
            }
        }

        protected override void Subscribe()
        {
            if (subscribed)
                return;
            requirement.OnRequirementMetChanged += OnRequirementMetChanged;
            subscribed = true;
        }

        protected override void Unsubscribe()
        {
            if (!subscribed)
                return;
            requirement.OnRequirementMetChanged -= OnRequirementMetChanged;
            subscribed = false;
        }

        private void OnDestroy()
        {
            // The requirement is destroyed along with this component.
            if (requirement != null)
                DestroyImmediate(requirement, true);
        }
    }
}
