/*
 * Numeric source holding a constant float that always counts as assigned and prefers float math.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class NumberFloatComponent : NumericComponent
    {
        [SerializeField]
        private float number;
        public override float FloatValue => number;
        /// <summary>
        /// Rounds to the nearest int with halves going to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public override int IntValue => Mathf.RoundToInt(number);
        public override bool UseIntValue => false;
        public override Action OnValueChanged { get; set; }
        public override string Name => number.ToString();

        public override bool ValueAssigned => true;
    }
}
