/*
 * Binds DefaultVarComponent to bool and BoolVar and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultBoolVarComponent
		: DefaultVarComponent<bool, BoolVar>
	{
	}
}
