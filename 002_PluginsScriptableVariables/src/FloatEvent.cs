/*
 * A concrete, serializable UnityEvent<float> that Unity can store in inspector fields.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class FloatEvent : UnityEvent<float>
	{
	}
}
