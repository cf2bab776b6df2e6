/*
 * Binds DefaultVarComponent to string and StringVar and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultStringVarComponent
		: DefaultVarComponent<string, StringVar>
	{
	}
}
