/*
 * Writer for a Vector3 collection variable. Its serialized events are returned by index as Invoke
 * delegates, and two names label them as element added and element removed.
 */
using System;
using UnityEngine;
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    [System.Serializable]
    public class Vector3CollectionWriter : BaseCollectionWriter<Vector3, Vector3CollectionVar>
    {
        [SerializeField]
        private Vector3Event[] unityEvents;
        protected sealed override Action<Vector3> GetUnityEventInvoke(int index)
        {
            return unityEvents[index].Invoke;
        }
        [SerializeField, UsedImplicitly]
        private string[] unityEventNames = new[] { "On Element Added", "On Element Removed" };
    }
}
