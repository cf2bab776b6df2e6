/*
 * Numeric source reading a float variable; IntValue rounds it to the nearest int.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class VarFloatComponent : NumericVar<float, FloatVar>
    {
        public override float FloatValue => var.Value;
        public override int IntValue => Mathf.RoundToInt(var.Value);
        public override bool UseIntValue => false;


    }
}
