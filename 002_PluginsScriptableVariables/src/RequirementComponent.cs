/*
 * Abstract requirement asset: a met flag, a change event with the new flag, text output, and a
 * brackets hint for nesting.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class RequirementComponent : ScriptableObject
    {
        public abstract Action<bool> OnRequirementMetChanged { get; set; }
        public abstract bool RequirementMet { get; }
        public abstract override string ToString();
        public abstract bool NeedsBrackets();
    }
}
