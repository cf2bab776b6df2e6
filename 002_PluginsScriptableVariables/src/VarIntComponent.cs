/*
 * Numeric source reading an int variable, preferring int math and widening to float.
 */
namespace Plugins.ScriptableVariables
{
    public class VarIntComponent : NumericVar<int, IntVar>
    {
        public override float FloatValue => var.Value;
        public override int IntValue => var.Value;
        public override bool UseIntValue => true;
    }
}
