/*
 * Create-menu entry and concrete ScriptableCollectionVar subclass for SO.EvidenceData; it adds
 * only the DisplayType constant.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.EvidenceData
{
    [CreateAssetMenu (menuName = "Scriptable Variables/EvidenceData/Collection")]
    public class EvidenceDataCollectionVar : ScriptableCollectionVar<SO.EvidenceData>
    {
        [UsedImplicitly] private const string DisplayType = "EvidenceData";
    }
}
