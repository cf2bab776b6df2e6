/*
 * Binds SettingVarComponent to Vector3Var and leaves text conversion to
 * ScriptableVarUtils.ParseVector3.
 */
namespace Plugins.ScriptableVariables
{
  public class SettingVector3VarComponent
    : SettingVarComponent<UnityEngine.Vector3, Vector3Var>
  {
    protected override UnityEngine.Vector3 ParseString(string value)
    {
      return ScriptableVarUtils.ParseVector3(value);
    }
  }
}
