/*
 * Connects a FloatCollectionVar to a serializable array of float UnityEvents, which the base class
 * fires through GetUnityEventInvoke.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class FloatCollectionReader : BaseCollectionReader<float, FloatCollectionVar>
	{
		[SerializeField]
		private FloatEvent[] unityEvents;

		/// <summary>
		/// Reading unityEvents[index] here means an index past the array throws at once.
		/// </summary>
		protected sealed override Action<float> GetUnityEventInvoke(int index)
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
