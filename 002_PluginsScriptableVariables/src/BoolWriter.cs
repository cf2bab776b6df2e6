/*
 * Bool writer with three event slots: value changed, value true and value false;
 * GetUnityEventInvoke filters slots 1 and 2.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class BoolWriter : BaseWriter<bool, BoolVar>
	{
		[SerializeField]
		private BoolEvent[] unityEvents;
		
		/// <summary>
		/// Slot 1 fires only for true and slot 2 only for false, each passing the literal; other
		/// slots forward every value.
		/// </summary>
		protected sealed override Action<bool> GetUnityEventInvoke(int index)
		{
			switch (index)
			{
				case 1:
					return value =>
					{
						if (value) unityEvents[1].Invoke(true);
					};
				case 2:
					return value =>
					{
						if (!value) unityEvents[2].Invoke(false);
					};
				default:
					return unityEvents[index].Invoke;
			}
		}

		[SerializeField, UsedImplicitly]
		private string[] unityEventNames = new[]
		{
			"On Value Changed",
			"On Value True",
			"On Value False",
		};
	}
}
