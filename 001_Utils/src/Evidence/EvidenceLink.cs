/*
 * Groups several evidence data entries under a numeric id, with a colour taken from the entries.
 */
using System.Collections.Generic;
using SO;
using UnityEngine;

namespace Evidence
{
    public class EvidenceLink : ScriptableObject
    {
        public int linkId;
        
        public List<EvidenceData> data = new List<EvidenceData>();
        
        public Color Color
        {
            get
            {
                // An empty list gives magenta. Otherwise only the first entry's category colour is
                // used.
                return data is { Count: 0 } ? Color.magenta : data[0].category.Color;
            }
        }
    }
}
