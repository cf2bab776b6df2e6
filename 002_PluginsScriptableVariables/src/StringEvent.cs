/*
 * A concrete, serializable UnityEvent<string> that Unity can store in inspector fields.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class StringEvent : UnityEvent<string>
	{
	}
}
