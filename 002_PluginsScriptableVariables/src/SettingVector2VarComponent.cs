/*
 * Binds SettingVarComponent to Vector2Var and leaves text conversion to
 * ScriptableVarUtils.ParseVector2.
 */
namespace Plugins.ScriptableVariables
{
  public class SettingVector2VarComponent
    : SettingVarComponent<UnityEngine.Vector2, Vector2Var>
  {
    protected override UnityEngine.Vector2 ParseString(string value)
    {
      return ScriptableVarUtils.ParseVector2(value);
    }
  }
}
