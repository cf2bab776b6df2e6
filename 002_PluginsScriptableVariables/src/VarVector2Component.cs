/*
 * Numeric sources that each expose one figure of a Vector2 variable: its length, squared length, X
 * or Y. All prefer float math and are named with a suffix for that part.
 */
namespace Plugins.ScriptableVariables
{
    public class VarVector2MagnitudeComponent : NumericVar<UnityEngine.Vector2, Vector2Var>
    {
        /// <summary>
        /// For (3, 4) the magnitude is 5.
        /// </summary>
        public override float FloatValue => var.Value.magnitude;
        /// <summary>
        /// Rounds to the nearest int, so a length of 2.5 gives 2 because halves go to even.
        /// </summary>
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.magnitude);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".Magnitude";
    }


    public class VarVector2SqrmagnitudeComponent : NumericVar<UnityEngine.Vector2, Vector2Var>
    {
        public override float FloatValue => var.Value.sqrMagnitude;
        /// <summary>
        /// Squared length skips the square root and grows with the square of the length; for (3, 4)
        /// it is 25.
        /// </summary>
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.sqrMagnitude);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".SqrMagnitude";
    }

    public class VarVector2XComponent : NumericVar<UnityEngine.Vector2, Vector2Var>
    {
        /// <summary>
        /// Components round the same way, e.g. an X of 1.5 gives an IntValue of 2.
        /// </summary>
        public override float FloatValue => var.Value.x;
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.x);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".X";
    }

    public class VarVector2YComponent : NumericVar<UnityEngine.Vector2, Vector2Var>
    {
        public override float FloatValue => var.Value.y;
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.y);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".Y";
    }
}
