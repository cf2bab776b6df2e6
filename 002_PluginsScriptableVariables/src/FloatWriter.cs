/*
 * Float writer with slots for changed, decreased and increased; slots 1 and 2 compare each value
 * with the last one they saw.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[Serializable]
	public class FloatWriter : BaseWriter<float, FloatVar>
	{
		[SerializeField]
		private FloatEvent[] unityEvents;

		private float oldValueIncreased;
		private float oldValueDecreased;

		/// <summary>
		/// Both trackers are seeded from Value after base setup, so the first change is compared
		/// with the starting value.
		/// </summary>
		protected override void Setup()
		{
			base.Setup();

			oldValueIncreased = Value;
			oldValueDecreased = Value;
		}

		/// <summary>
		/// Each filter updates only its own tracker: starting at 5, a value of 3 fires slot 1, and
		/// slot 2 keeps 5 until it runs. The lambdas index lazily, so a bad index throws only when
		/// the event fires.
		/// </summary>
		protected sealed override Action<float> GetUnityEventInvoke(int index)
		{
			switch (index)
			{
				case 1:
					return value =>
					{
						if (oldValueDecreased > value)
						{
							unityEvents[index].Invoke(value);
						}

						oldValueDecreased = value;
					};
				case 2:
					return value =>
					{
						if (oldValueIncreased < value)
						{
							unityEvents[index].Invoke(value);
						}

						oldValueIncreased = value;
					};
				default:
					return value => { unityEvents[index].Invoke(value); };
			}
		}

		[SerializeField, UsedImplicitly]
		private string[] unityEventNames = new[]
		{
			"On Value Changed",
			"On Value Decreased",
			"On Value Increased",
		};
	}
}
