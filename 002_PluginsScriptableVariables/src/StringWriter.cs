/*
 * String writer with one value-changed slot; GetUnityEventInvoke returns that slot's Invoke
 * unfiltered.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class StringWriter : BaseWriter<string, StringVar>
	{
		[SerializeField]
		private StringEvent[] unityEvents;
		
		/// <summary>
		/// Reading unityEvents[index] here means an index past the array throws at once.
		/// </summary>
		protected sealed override Action<string> GetUnityEventInvoke(int index)
		{
			return unityEvents[index].Invoke;
		}

		[SerializeField, UsedImplicitly]
		private string[] unityEventNames = new[]
		{
			"On Value Changed",
		};
	}
}
