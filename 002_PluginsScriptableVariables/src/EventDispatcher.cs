/*
 * Behaviour holding a serialized EventWriter field and no logic of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class EventDispatcher : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private EventWriter eventWriter;
    }
}
