/*
 * Behaviour holding a serialized EventReader field and no logic of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class EventListener : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private EventReader eventReader;
    }
}
