/*
 * Requirement asset that compares two numeric sources with a chosen operator and reports when the
 * result flips. It caches the result on enable, then listens to both sources' OnValueChanged and
 * recomputes on each change. OnRequirementMetChanged fires only when the cached flag changes.
 * Values are compared as ints only when both sources prefer ints, otherwise as floats. Destroying
 * it also destroys both sources.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class CompareRequirementComponent : RequirementComponent
    {
        [SerializeField]
        private NumericComponent numericComponentOne;

        [SerializeField]
        private ScriptableVarUtils.CompareOption compareOption = ScriptableVarUtils.CompareOption.EQUAL;

        [SerializeField]
        private NumericComponent numericComponentTwo;

        private bool requirementMet;

        private bool HasComponents => numericComponentOne != null && numericComponentTwo != null;
        /// <summary>
        /// Both must prefer ints, so one float source pushes the comparison to floats. For example,
        /// 3 against 2.6 compares 3.0 to 2.6 rather than 3 to the rounded 3.
        /// </summary>
        private bool UseIntValues => numericComponentOne.UseIntValue && numericComponentTwo.UseIntValue;

        public override bool RequirementMet => requirementMet;

        public override Action<bool> OnRequirementMetChanged { get; set; }

        private void CompareValues()
        {
            var newValue = CheckRequirement();
            // Several updates in a row that keep the same result fire nothing.
            if (newValue == requirementMet)
                return;
            requirementMet = newValue;
            OnRequirementMetChanged?.Invoke(newValue);
        }

        private bool CheckRequirement()
        {
            // A missing source makes the requirement false rather than throwing.
            if (!HasComponents)
            {
                return false;
            }

            if (!UseIntValues)
            {
                return CheckRequirement(numericComponentOne.FloatValue, numericComponentTwo.FloatValue);
            }

            return CheckRequirement(numericComponentOne.IntValue, numericComponentTwo.IntValue);
        }

        private bool CheckRequirement(int valueOne, int valueTwo)
        {
            return CheckCompare(valueOne.CompareTo(valueTwo));
        }

        private bool CheckRequirement(float valueOne, float valueTwo)
        {
            return CheckCompare(valueOne.CompareTo(valueTwo));
        }

        /// <summary>
        /// CompareTo gives a negative, zero or positive value. For example, 5 against 3 gives a
        /// positive value, so GREATER and GREATER_EQUAL pass and EQUAL fails.
        /// </summary>
        private bool CheckCompare(int compare)
        {
            switch (compareOption)
            {
                case ScriptableVarUtils.CompareOption.GREATER_EQUAL:
                    return compare >= 0;
                case ScriptableVarUtils.CompareOption.EQUAL:
                    return compare == 0;
                case ScriptableVarUtils.CompareOption.GREATER:
                    return compare > 0;
                case ScriptableVarUtils.CompareOption.LESS:
                    return compare < 0;
                case ScriptableVarUtils.CompareOption.LESS_EQUAL:
                    return compare <= 0;
                // An option outside the five handled here is never met.
                default:
                    return false;
            }
        }

        private void OnEnable()
        {
            // The initial flag is set without invoking the event, so listeners hear only of later
            // changes.
            requirementMet = CheckRequirement();
            Subscribe();
        }

        private void OnDisable()
        {
            UnSubscribe();
        }

        public void Subscribe()
        {
            // Each source is subscribed separately, so a change in either one triggers a
            // recompute.
            if (numericComponentOne != null)
                numericComponentOne.OnValueChanged += CompareValues;
            if (numericComponentTwo != null)
                numericComponentTwo.OnValueChanged += CompareValues;
        }

        public void UnSubscribe()
        {
            if (numericComponentOne != null)
                numericComponentOne.OnValueChanged -= CompareValues;
            if (numericComponentTwo != null)
                numericComponentTwo.OnValueChanged -= CompareValues;
        }

        private void OnDestroy()
        {
            // The true flag allows destroying sources stored as assets.
            if (numericComponentOne != null)
                DestroyImmediate(numericComponentOne, true);
            if (numericComponentTwo != null)
                DestroyImmediate(numericComponentTwo, true);
        }

        public override string ToString()
        {
            // Text such as "Health >= 10"; a source that is not set yet shows as "Number not set".
            return (numericComponentOne != null ? numericComponentOne.Name : "Number not set") + " " + ScriptableVarUtils.CompareOptionToString(compareOption) + " " + (numericComponentTwo != null ? numericComponentTwo.Name : "Number not set");
        }

        public override bool NeedsBrackets()
        {
            return false;
        }
    }
}
