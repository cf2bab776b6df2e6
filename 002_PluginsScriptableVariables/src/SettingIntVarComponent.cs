/*
 * Parses setting text with int.Parse, which throws on non-numeric text or values outside the int
 * range.
 */
namespace Plugins.ScriptableVariables
{
	public class SettingIntVarComponent
		: SettingVarComponent<int, IntVar>
	{
		protected override int ParseString(string value)
		{
			return int.Parse(value);
		}
	}
}
