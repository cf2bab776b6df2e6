/*
 * Vector3 variable asset, creatable from the Scriptable Variables Vector3 menu.
 */
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    [UnityEngine.CreateAssetMenu(menuName = "Scriptable Variables/Vector3/Variable")]
    public class Vector3Var : ScriptableVar<UnityEngine.Vector3>
    {
        [UsedImplicitly]
        private const string DisplayType = "Vector3";
    }
}
