/*
 * Stores int or float input as the FloatVar value; an int above 2^24 can lose precision, e.g.
 * 16777217 becomes 16777216.
 */
namespace Plugins.ScriptableVariables
{
	public class ConditionalFloatVarComponent : ConditionalNumberVarComponent<float, FloatVar>
	{
		protected override void SetValue(int value)
		{
			Value = value;
		}

		protected override void SetValue(float value)
		{
			Value = value;
		}
	}
}
