/*
 * Parses setting text with float.Parse, which uses the current culture's decimal separator.
 */
namespace Plugins.ScriptableVariables
{
	public class SettingFloatVarComponent
		: SettingVarComponent<float, FloatVar>
	{
		protected override float ParseString(string value)
		{
			return float.Parse(value);
		}
	}
}
