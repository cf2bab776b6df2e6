/*
 * Holds designer-edited per-day tables of EHEC, HUS and death counts and a cure rate, read by day
 * index, with the last entry reused for later days.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Infections
{
    [CreateAssetMenu(fileName = "S_InfectionSettings", menuName = "Settings/Infection")]
    public class InfectionSettings : ScriptableObject
    {
        [Header("EHEC")]
        [SerializeField] private List<int> ehecInfectionData;
        
        [Header("HUS")]
        [SerializeField] private List<int> husInfectionData;
        
        [Header("Death")]
        [SerializeField] private List<int> deathInfectionData;
        
        [Header("Cured")]
        [SerializeField] private List<float> curedInfectionData;

        /// <summary>
        /// Each getter returns the entry at the index. Once the index passes the end of the list,
        /// it returns the last entry, so the final value repeats for all later days. For example,
        /// with three entries day 7 returns item 2. An empty list leaves no last entry, and a
        /// negative index fails the list indexer.
        /// </summary>
        public int GetEhecInfectionData(int index)
        {
            if (index < ehecInfectionData.Count)
            {
                return ehecInfectionData[index];
            }

            return ehecInfectionData[^1];
        }

        public int GetHusInfectionData(int index)
        {
            if (index < husInfectionData.Count)
            {
                return husInfectionData[index];
            }

            return husInfectionData[^1];
        }

        public int GetDeathInfectionData(int index)
        {
            if (index < deathInfectionData.Count)
            {
                return deathInfectionData[index];
            }

            return deathInfectionData[^1];
        }

        /// <summary>
        /// This value is a fraction that the caller multiplies by today's EHEC count, not a head
        /// count.
        /// </summary>
        public float GetCuredInfectionData(int index)
        {
            if (index < curedInfectionData.Count)
            {
                return curedInfectionData[index];
            }

            return curedInfectionData[^1];
        }
    }
}
