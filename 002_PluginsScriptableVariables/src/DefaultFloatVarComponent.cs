/*
 * Binds DefaultVarComponent to float and FloatVar and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultFloatVarComponent
		: DefaultVarComponent<float, FloatVar>
	{
	}
}
