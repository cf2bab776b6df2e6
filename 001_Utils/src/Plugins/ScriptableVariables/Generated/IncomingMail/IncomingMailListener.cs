/*
 * Holds one serialized IncomingMailReader and declares no behaviour of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
	public class IncomingMailListener : MonoBehaviour
	{
		[SerializeField][UsedImplicitly]private IncomingMailReader incomingMailReader;
	}
}
