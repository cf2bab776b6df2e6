/*
 * Binds DefaultVarComponent to int and IntVar and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultIntVarComponent
		: DefaultVarComponent<int, IntVar>
	{
	}
}
