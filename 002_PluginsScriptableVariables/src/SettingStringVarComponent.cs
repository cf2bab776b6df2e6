/*
 * Binds SettingVarComponent to StringVar; ParseString returns its input unchanged.
 */
namespace Plugins.ScriptableVariables
{
	public class SettingStringVarComponent
		: SettingVarComponent<string, StringVar>
	{
		protected override string ParseString(string value)
		{
			return value;
		}
	}
}
