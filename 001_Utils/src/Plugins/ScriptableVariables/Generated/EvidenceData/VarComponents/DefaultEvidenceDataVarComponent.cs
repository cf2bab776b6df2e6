/*
 * Closes DefaultVarComponent over SO.EvidenceData and EvidenceDataVar, adding nothing.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.EvidenceData.VarComponents
{
    public class DefaultEvidenceDataVarComponent : DefaultVarComponent<SO.EvidenceData, EvidenceDataVar>
    {
    }
}
