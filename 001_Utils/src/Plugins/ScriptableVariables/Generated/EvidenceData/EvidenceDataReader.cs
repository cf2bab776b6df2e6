/*
 * Serializable BaseReader for an EvidenceDataVar that supplies the typed event hook: index i
 * returns unityEvents[i].Invoke. One label, "On Value Changed", is declared.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.EvidenceData
{
    [Serializable]
    public class EvidenceDataReader : BaseReader<SO.EvidenceData, EvidenceDataVar>
    {
        [SerializeField] private EvidenceDataEvent[] unityEvents;
        /// <summary>
        /// An index outside unityEvents throws IndexOutOfRangeException, and listeners added to the
        /// event later are still reached.
        /// </summary>
        protected sealed override Action<SO.EvidenceData> GetUnityEventInvoke(int index)
        {
            return unityEvents[index].Invoke;
        }

        [SerializeField] [UsedImplicitly] private string[] unityEventNames = new[]
                                                                             {
                                                                                 "On Value Changed",
                                                                                 
                                                                             };
    }
}
