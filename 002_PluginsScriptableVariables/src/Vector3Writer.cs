/*
 * Writer for a single Vector3 variable. GetUnityEventInvoke returns the Invoke of the serialized
 * event at an index, labelled On Value Changed.
 */
using System;
using UnityEngine;
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    [System.Serializable]
    public class Vector3Writer : BaseWriter<Vector3, Vector3Var>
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
