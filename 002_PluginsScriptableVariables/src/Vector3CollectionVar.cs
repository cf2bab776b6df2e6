/*
 * Vector3 collection variable asset, creatable from the Scriptable Variables Vector3 menu.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [CreateAssetMenu(menuName = "Scriptable Variables/Vector3/Collection")]
    public class Vector3CollectionVar : ScriptableCollectionVar<Vector3>
    {
        [UsedImplicitly]
        private const string DisplayType = "Vector3";
    }
}
