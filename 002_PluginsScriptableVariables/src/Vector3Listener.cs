/*
 * Behaviour holding a serialized Vector3Reader field and no logic of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class Vector3Listener : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private Vector3Reader vector3Reader;
    }
}
