/*
 * Numeric source holding a constant int that always counts as assigned and prefers int math.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class NumberIntComponent : NumericComponent
    {
        [SerializeField]
        private int number;

        /// <summary>
        /// The int is widened to float, and very large values can lose precision.
        /// </summary>
        public override float FloatValue => number;

        public override int IntValue => number;

        public override bool UseIntValue => true;

        public override Action OnValueChanged { get; set; }
        public override string Name => number.ToString();

        public override bool ValueAssigned => true;
    }
}
