/*
 * Serializable BaseReader for an IncomingMailVar that supplies the typed event hook: index i
 * returns unityEvents[i].Invoke. One label, "On Value Changed", is declared.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
    [Serializable]
    public class IncomingMailReader : BaseReader<Mail.ScriptableObjects.IncomingMail, IncomingMailVar>
    {
        [SerializeField] private IncomingMailEvent[] unityEvents;
        /// <summary>
        /// An index outside unityEvents throws IndexOutOfRangeException, and listeners added to the
        /// event later are still reached.
        /// </summary>
        protected sealed override Action<Mail.ScriptableObjects.IncomingMail> GetUnityEventInvoke(int index)
        {
            return unityEvents[index].Invoke;
        }

        [SerializeField] [UsedImplicitly] private string[] unityEventNames = new[]
                                                                             {
                                                                                 "On Value Changed",
                                                                                 
                                                                             };
    }
}
