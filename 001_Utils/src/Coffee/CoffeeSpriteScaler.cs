/*
 * Animates the coffee surface image as the shared counter changes, scaling it and setting its
 * alpha from the ratio counter/max clamped to 0..1. Changes to either the counter or the maximum
 * call UpdateView, which stops any running animation and starts AnimateMove toward the new ratio.
 * currentFillAmount is written every frame and kept between runs, so an interrupted animation
 * continues from wherever the surface currently is.
 */
using System.Collections;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;

namespace Coffee
{
	public class CoffeeSpriteScaler : MonoBehaviour
	{
		[SerializeField]
		private IntReader coffeeCounter;

		[SerializeField]
		private IntReader coffeeCounterMax;

		[SerializeField]
		private AnimationCurve fillStatus;

		[SerializeField]
		private AnimationCurve drinkSpeed;

		[SerializeField]
		private AnimationCurve fillSpeed;

		[SerializeField]
		private AnimationCurve coffeeTransparency;

		[Header("Sprite")]
		[SerializeField]
		private float decreaseAnimationDuration = 2;

		[SerializeField]
		private float increaseAnimationDuration = 4;

		private Vector3 surfaceStartSize;
		private Image coffeeSurfaceImage;
		private Color coffeeColor;

		private float currentFillAmount;

		private IEnumerator scalingCoroutine;

		private void Awake()
		{
			surfaceStartSize = transform.localScale;
			coffeeSurfaceImage = GetComponent<Image>();
			coffeeColor = coffeeSurfaceImage.color;

			// For example 3 of 4 cups gives 0.75; seeding this lets the first animation start from
			// the stored state rather than from zero.
			currentFillAmount = Mathf.Clamp01((float)coffeeCounter.Value / coffeeCounterMax.Value);
			coffeeCounter.AutoBindListener(UpdateView);
			coffeeCounterMax.AutoBindListener(UpdateView);
		}

		private void UpdateView()
		{
			var coffeeStatusPercent = Mathf.Clamp01((float)coffeeCounter.Value / coffeeCounterMax.Value);

			if (scalingCoroutine != null)
			{
				StopCoroutine(scalingCoroutine);
			}
			// Reaching exactly the maximum counts as a refill and selects the increase duration;
			// any other change uses the decrease duration.
			scalingCoroutine = AnimateMove(coffeeStatusPercent, coffeeCounter.Value == coffeeCounterMax.Value);
			StartCoroutine(scalingCoroutine);
		}

		private void SetCoffeeTransparency(float coffeeStatusPercent)
		{
			coffeeColor.a = coffeeTransparency.Evaluate(coffeeStatusPercent);
			coffeeSurfaceImage.color = coffeeColor;
		}

		private IEnumerator AnimateMove(float targetFillAmount, bool isRefill)
		{
			var elapsed = 0.0f;

			var startFillAmount = currentFillAmount;
			var difference = targetFillAmount - startFillAmount;
			// Curve is picked by direction, independent of the isRefill duration choice.
			var speed = targetFillAmount > startFillAmount ? fillSpeed : drinkSpeed;
			var maxDuration = isRefill ? increaseAnimationDuration : decreaseAnimationDuration;

			while (elapsed <= maxDuration)
			{
				if (!isRefill)
				{
					// During a drain the coroutine ends early once the surface has shrunk to zero
					// scale.
					if (transform.localScale.magnitude <= 0)
					{
						yield break;
					}
				}

				elapsed += Time.deltaTime;
				// elapsed/maxDuration runs from 0 to just past 1 and the speed curve maps it to
				// the share of the distance covered; going from 1.0 to 0.75 with a curve value of
				// 0.5 gives 0.875.
				currentFillAmount = startFillAmount + speed.Evaluate(elapsed / maxDuration) * difference;

				// Reverse it so that an animation departs from fully filled, this is a drain animation.
				var coffeeStatus = fillStatus.Evaluate(1 - currentFillAmount);

				transform.localScale = surfaceStartSize * coffeeStatus;
				SetCoffeeTransparency(1 - currentFillAmount);
				
				yield return null;
			}
		}
	}
}
