/*
 * Connects a BoolCollectionVar to a serializable array of bool UnityEvents, which the base class
 * fires through GetUnityEventInvoke.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class BoolCollectionWriter : BaseCollectionWriter<bool, BoolCollectionVar>
	{
		[SerializeField]
		private BoolEvent[] unityEvents;

		/// <summary>
		/// Reading unityEvents[index] here means an index past the array throws at once.
		/// </summary>
		protected sealed override Action<bool> GetUnityEventInvoke(int index)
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
