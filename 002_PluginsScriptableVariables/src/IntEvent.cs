/*
 * A concrete, serializable UnityEvent<int> that Unity can store in inspector fields.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class IntEvent : UnityEvent<int>
	{
	}
}
