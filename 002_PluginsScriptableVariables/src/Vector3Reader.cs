/*
 * Reader for a single Vector3 variable. GetUnityEventInvoke returns the Invoke of the serialized
 * event at an index, labelled On Value Changed.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [System.Serializable]
    public class Vector3Reader : BaseReader<Vector3, Vector3Var>
    {
        [SerializeField]
        private Vector3Event[] unityEvents;
        protected sealed override Action<Vector3> GetUnityEventInvoke(int index)
        {
            return unityEvents[index].Invoke;
        }
        [SerializeField, UsedImplicitly]
        private string[] unityEventNames = new[] { "On Value Changed" };
    }
}
