/*
 * Connects a Vector2CollectionVar to a serializable array of Vector2 UnityEvents, which the base
 * class fires through GetUnityEventInvoke.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class Vector2CollectionReader : BaseCollectionReader<Vector2, Vector2CollectionVar>
	{
		[SerializeField]
		private Vector2Event[] unityEvents;

		/// <summary>
		/// Reading unityEvents[index] here means an index past the array throws at once.
		/// </summary>
		protected sealed override Action<Vector2> GetUnityEventInvoke(int index)
		{
			return unityEvents[index].Invoke;
		}

		[SerializeField, UsedImplicitly]
		private string[] unityEventNames = new[]
		{
			"On Element Added",
			"On Element Removed",
		};
	}
}
