/*
 * Binds DefaultVarComponent to Vector3 and Vector3Var and adds no members.
 */
namespace Plugins.ScriptableVariables
{
	public class DefaultVector3VarComponent
		: DefaultVarComponent<UnityEngine.Vector3, Vector3Var>
	{
	}
}
