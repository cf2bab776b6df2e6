/*
 * Stores numbers in an IntVar; Mathf.RoundToInt rounds float input to the nearest int, with halves
 * going to even (2.5 gives 2, 3.5 gives 4).
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	public class ConditionalIntVarComponent : ConditionalNumberVarComponent<int, IntVar>
	{
		protected override void SetValue(int value)
		{
			Value = value;
		}

		protected override void SetValue(float value)
		{
			Value = Mathf.RoundToInt(value);
		}
  }
}
