/*
 * Requirement asset that combines child requirements with AND or OR and rebuilds a readable
 * expression from them. While enabled it forwards each child's change event as its own. It passes
 * along the combined result it recomputes, not the child's value. Destroying it destroys the
 * children too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class CollectionRequirementComponent : RequirementComponent
    {
        [SerializeField, UsedImplicitly]
        private List<RequirementComponent> requirements = new List<RequirementComponent>();

        [SerializeField]
        private bool compareWithOr = false;

        /// <summary>
        /// Evaluated on every read, not cached. An empty list is met under AND and not met under
        /// OR.
        /// </summary>
        public override bool RequirementMet => compareWithOr ? AnyRequirementMet : AllRequirementMet;

        private bool AllRequirementMet => requirements.All(x => x.RequirementMet);

        private bool AnyRequirementMet => requirements.Any(x => x.RequirementMet);

        public override Action<bool> OnRequirementMetChanged { get; set; }

        private void InvokeRequirementsMetChanged(bool requirementMet)
        {
            // The child's own flag is ignored. For example, under AND with another child still
            // false, a child turning true still reports false, so listeners can hear the same
            // value twice.
            OnRequirementMetChanged?.Invoke(RequirementMet);
        }

        public override string ToString()
        {
            string requirement = "";
            for (int i = 0; i < requirements.Count; i++)
            {
                if (i != 0)
                {
                    requirement += compareWithOr ? " || " : " && ";
                }

                // Nested groups of several children are wrapped, e.g. "A && (B || C)".
                if (requirements[i].NeedsBrackets())
                {
                    requirement += "(" + requirements[i] + ")";
                }
                else
                {
                    requirement += requirements[i].ToString();
                }
            }

            return requirement;
        }

        public override bool NeedsBrackets()
        {
            // A single child adds no operator, so it needs no brackets.
            return requirements.Count > 1;
        }

        private void OnEnable()
        {
            foreach (var requirementComponent in requirements)
            {
                requirementComponent.OnRequirementMetChanged +=
                    InvokeRequirementsMetChanged;
            }
        }

        public void OnDisable()
        {
            foreach (var requirementComponent in requirements)
            {
                requirementComponent.OnRequirementMetChanged -= InvokeRequirementsMetChanged;
            }
        }

        private void OnDestroy()
        {
            requirements.ForEach(x =>
            {
                // The true flag lets Unity destroy children even when they are assets.
                DestroyImmediate(x, true);
            });
        }
    }
}
