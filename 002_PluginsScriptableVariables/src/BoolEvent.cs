/*
 * A concrete, serializable UnityEvent<bool> that Unity can store in inspector fields.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class BoolEvent : UnityEvent<bool>
	{
	}
}
