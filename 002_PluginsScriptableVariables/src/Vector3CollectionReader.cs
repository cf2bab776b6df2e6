/*
 * Reader for a Vector3 collection variable. Its serialized events are handed out by index as
 * Invoke delegates, with names labelling element added and element removed.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [System.Serializable]
    public class Vector3CollectionReader : BaseCollectionReader<Vector3, Vector3CollectionVar>
    {
        [SerializeField]
        private Vector3Event[] unityEvents;
        protected sealed override Action<Vector3> GetUnityEventInvoke(int index)
        {
            // The index must fall within unityEvents.
            return unityEvents[index].Invoke;
        }
        [SerializeField, UsedImplicitly]
        private string[] unityEventNames = new[] { "On Element Added", "On Element Removed" };
    }
}
