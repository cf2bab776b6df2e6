/*
 * Serializable BaseCollectionWriter for an IncomingMailCollectionVar that supplies the typed event
 * hook. When asked for index i, it hands back unityEvents[i].Invoke. unityEventNames declares two
 * labels, "On Element Added" and "On Element Removed".
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
    [Serializable]
    public class IncomingMailCollectionWriter : BaseCollectionWriter<Mail.ScriptableObjects.IncomingMail, IncomingMailCollectionVar>
    {
        [SerializeField] private IncomingMailEvent[] unityEvents;
        /// <summary>
        /// The delegate is bound to the event object, so listeners added to it later still run; an
        /// index outside unityEvents throws IndexOutOfRangeException.
        /// </summary>
        protected sealed override Action<Mail.ScriptableObjects.IncomingMail> GetUnityEventInvoke(int index)
        {
            return unityEvents[index].Invoke;
        }

        [SerializeField] [UsedImplicitly] private string[] unityEventNames = new[]
                                                                             {
                                                                                 "On Element Added",
                                                                                 "On Element Removed",
                                                                                 
                                                                             };
    }
}
