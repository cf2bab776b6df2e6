/*
 * Abstract numeric source asset: float and int views, an int-preference flag, a change event, a
 * display name and an assigned flag.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class NumericComponent : ScriptableObject
    {
        public abstract float FloatValue { get; }
        public abstract int IntValue { get; }
        public abstract bool UseIntValue { get; }
        public abstract Action OnValueChanged { get; set; }
        public abstract string Name { get; }

        public abstract bool ValueAssigned { get; }
    }
}
