/*
 * A concrete, serializable UnityEvent<Vector2> that Unity can store in inspector fields.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class Vector2Event : UnityEvent<UnityEngine.Vector2>
	{
	}
}
