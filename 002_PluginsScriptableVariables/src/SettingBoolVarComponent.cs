/*
 * Parses setting text with bool.Parse, which accepts "true" or "false" in any case and throws
 * otherwise.
 */
namespace Plugins.ScriptableVariables
{
	public class SettingBoolVarComponent
		: SettingVarComponent<bool, BoolVar>
	{
		protected override bool ParseString(string value)
		{
			return bool.Parse(value);
		}
	}
}
