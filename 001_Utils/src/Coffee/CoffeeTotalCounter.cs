/*
 * Adds to a running coffee total each time the counter changes, remembering the previous value
 * between notifications.
 */
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils.Audio;

namespace Coffee
{
	public class CoffeeTotalCounter : MonoBehaviour
	{
		[SerializeField]
		private IntReader coffeeCounter;
		
		[SerializeField]
		private IntWriter coffeeCounterTotal;

		[SerializeField]
		private OneShotAudio coffeeDecreased;
		
		[SerializeField]
		private OneShotAudio coffeeRefill;

		private int lastValue;

		private void Awake()
		{
			lastValue = coffeeCounter.Value;
			coffeeCounter.AutoBindListener(CoffeeChanged);
		}

		private void CoffeeChanged(int newValue)
		{
			// A rise or no change adds the previous value and a fall adds the drop: 5 to 3 adds 2,
			// 3 to 10 adds 3.
			if (lastValue <= newValue)
			{
				coffeeCounterTotal.Value += lastValue;
			}
			else
			{
				coffeeCounterTotal.Value += lastValue - newValue;
			}

			lastValue = newValue;
		}
	}
}
