/*
 * Requirement asset that is met when a bool variable equals a chosen value, and raises
 * OnRequirementMetChanged only when that outcome flips. OnEnable stores the current result before
 * it binds a listener to the variable, so later changes are compared against it. OnDisable turns
 * the binding off.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class BoolRequirementComponent : RequirementComponent
    {
        [SerializeField]
        private BoolVar boolVar;

        private bool requirementMet;

        [SerializeField]
        private bool compareWithTrue = true;

        private Sigtrap.Relays.IRelayBinding binding;

        public override bool RequirementMet => requirementMet;

        public override Action<bool> OnRequirementMetChanged { get; set; }

        private void VarChanged()
        {
            var newValue = CheckRequirement();
            // Unchanged results are dropped, so listeners are not told the same value again.
            if (newValue == requirementMet)
                return;
            requirementMet = newValue;
            OnRequirementMetChanged?.Invoke(newValue);
        }

        private bool CheckRequirement()
        {
            // An unset variable counts as not met rather than throwing.
            return boolVar != null && boolVar.Value == compareWithTrue;
        }

        public override string ToString()
        {
            // Inverted checks are shown with a leading "!".
            if (!compareWithTrue)
                return "!" + ScriptableVarUtils.GetVarName(boolVar);
            return ScriptableVarUtils.GetVarName(boolVar);
        }

        public override bool NeedsBrackets()
        {
            return false;
        }

        private void OnEnable()
        {
            requirementMet = CheckRequirement();
            Subscribe();
        }

        private void OnDisable()
        {
            UnSubscribe();
        }

        private void Subscribe()
        {
            if (boolVar != null)
                binding = boolVar.BindListener(VarChanged, false);
        }

        private void UnSubscribe()
        {
            binding?.Enable(false);
        }
    }
}
