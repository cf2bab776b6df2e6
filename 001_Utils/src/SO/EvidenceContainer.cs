/*
 * Builds one EvidenceLink per linkId from the serialized evidence list and serves the links by id.
 * Initialize has to run before GetLinkById, and each call rebuilds the whole table from scratch.
 */
using System.Collections.Generic;
using System.Linq;
using Evidence;
using InformationResources.EvidenceCollection;
using UnityEngine;

namespace SO
{
    /// <summary>
    /// Holds the game's evidence data; Initialize groups it into one link per link id for the
    /// texts to look up.
    /// </summary>
    [CreateAssetMenu(menuName = "EDDi/Resources and Evidences/Evidence Container")]
    public class EvidenceContainer : ScriptableObject
    {
        [SerializeField] private List<EvidenceData> evidences = new List<EvidenceData>();
        [SerializeField] private LinkBackground backgroundPrefab;

        private readonly Dictionary<int, EvidenceLink> links = new Dictionary<int, EvidenceLink>();

        public LinkBackground BackgroundPrefab => backgroundPrefab;

        public void Initialize()
        {
            // Without this, a second Initialize would hit a key that is already present in Add and
            // throw.
            links.Clear();
            foreach (IGrouping<int, EvidenceData> group in evidences.GroupBy(x => x.linkId))
            {
                EvidenceLink link = CreateInstance<EvidenceLink>();
                link.linkId = group.Key;
                link.data = group.ToList();
                links.Add(group.Key, link);
            }
        }

        public EvidenceLink GetLinkById(int id)
        {
            // An id with no evidence, or any id before Initialize has run, throws
            // KeyNotFoundException.
            return links[id];
        }
    }
}
