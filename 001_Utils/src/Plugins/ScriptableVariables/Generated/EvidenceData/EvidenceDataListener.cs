/*
 * Holds one serialized EvidenceDataReader and declares no behaviour of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.EvidenceData
{
	public class EvidenceDataListener : MonoBehaviour
	{
		[SerializeField][UsedImplicitly]private EvidenceDataReader evidenceDataReader;
	}
}
