/*
 * Binds DefaultVarComponent to Vector2 and Vector2Var and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultVector2VarComponent
		: DefaultVarComponent<UnityEngine.Vector2, Vector2Var>
	{
	}
}
