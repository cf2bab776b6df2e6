/*
 * Numeric sources that each expose one figure of a Vector3 variable: its length, squared length,
 * X, Y or Z. Each prefers float math and is named with a suffix for that part.
 */
namespace Plugins.ScriptableVariables
{
    public class VarVector3MagnitudeComponent : NumericVar<UnityEngine.Vector3, Vector3Var>
    {
        /// <summary>
        /// For (1, 2, 2) the magnitude is 3.
        /// </summary>
        public override float FloatValue => var.Value.magnitude;
        /// <summary>
        /// Rounding sends halves to even, so 3.5 gives 4 and 2.5 gives 2.
        /// </summary>
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.magnitude);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".Magnitude";
    }

    public class VarVector3SqrmagnitudeComponent : NumericVar<UnityEngine.Vector3, Vector3Var>
    {
        /// <summary>
        /// For (1, 2, 2) the squared length is 9, computed without a square root.
        /// </summary>
        public override float FloatValue => var.Value.sqrMagnitude;
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.sqrMagnitude);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".SqrMagnitude";
    }

    public class VarVector3XComponent : NumericVar<UnityEngine.Vector3, Vector3Var>
    {
        public override float FloatValue => var.Value.x;
        /// <summary>
        /// The suffix tells components on the same variable apart, so its X and Y each get their
        /// own label.
        /// </summary>
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.x);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".X";
    }

    public class VarVector3YComponent : NumericVar<UnityEngine.Vector3, Vector3Var>
    {
        public override float FloatValue => var.Value.y;
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.y);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".Y";
    }

    public class VarVector3ZComponent : NumericVar<UnityEngine.Vector3, Vector3Var>
    {
        /// <summary>
        /// A Z of -0.5 gives an IntValue of 0, as halves go to the even int.
        /// </summary>
        public override float FloatValue => var.Value.z;
        public override int IntValue => UnityEngine.Mathf.RoundToInt(var.Value.z);
        public override bool UseIntValue => false;
        public override string Name => ScriptableVarUtils.GetVarName(var) + ".Z";
    }
}
