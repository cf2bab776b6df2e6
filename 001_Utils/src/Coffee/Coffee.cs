/*
 * Turns pointer input on the mug into feedback and, in debug mode, into drinking. Awake builds
 * three reusable tweens on the mug transform and hooks the day-end flag so the shared counter is
 * refilled to its maximum once the end-of-day screen is hidden. Hover and drag callbacks set
 * isMouseOver and drive the highlight scale. Clicks check that flag and play a throttled sound
 * chosen by whether the counter is empty; they decrement the counter only when debug mode is on.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Utils;
using Utils.Audio;

namespace Coffee
{
	public class Coffee : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
	{
		[SerializeField]
		private Transform mug;

		[Header("Vars")]
		[SerializeField]
		private IntWriter coffeeCounter;

		[SerializeField]
		private IntReader coffeeCounterMax;

		[SerializeField]
		private BoolWriter dayEndScreenDisplayed;

		[Header("Events")]
		[SerializeField]
		private UnityEvent onMouseEnter;

		[SerializeField]
		private UnityEvent onMouseExit;

		[Header("Visuals")]
		[SerializeField]
		private OneShotAudio coffeeClickWhenNotEmptyAudio;
		[SerializeField]
		private OneShotAudio coffeeClickWhenEmptyAudio;

		[SerializeField]
		private float coffeeAudioCooldown = 3;

		private bool isMouseOver;
		/// <summary>
		/// Zero or below counts as empty, so a counter pushed under zero still reads as empty.
		/// </summary>
		private bool IsEmpty => coffeeCounter.Value <= 0;

		private Tween onCounterDecreaseTween;
		private Tween clickTween;
		private Tween scaleHighlightTween;

		/// <summary>
		/// Earliest Time.time at which each click sound may play again, kept separately so the
		/// empty and non-empty sounds throttle independently; with a 3 second cooldown, a sound
		/// played at t=10 is blocked until t=13.
		/// </summary>
		private float coffeeAudioCooldownTimeWhenFull;
		private float coffeeAudioCooldownTimeWhenEmpty;

		private void Awake()
		{
			dayEndScreenDisplayed.AutoBindListener(ResetCoffeeCounter);

			// SetAutoKill(false) keeps each tween alive after it completes, so Restart and
			// PlayBackwards can replay it any number of times.
			onCounterDecreaseTween = mug
				.DOPunchScale(Vector3.one * 0.1f, 0.2f)
				.SetAutoKill(false);
			clickTween = DOTween.Sequence()
				.Append(mug
					.DOPunchScale(Vector3.one * 0.2f, 0.2f)
					.SetDelay(0.1f))
				.SetAutoKill(false);
			scaleHighlightTween = mug
				.DOScale(Vector3.one * 1.1f, 0.2f)
				.Pause()
				.SetAutoKill(false);
		}

		[UsedImplicitly]
		public void OnCoffeeCounterDecreased()
		{
			onCounterDecreaseTween.Restart();
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Dragging clears the hover flag so clicks are ignored until the drag ends or the
			// pointer re-enters.
			isMouseOver = false;
			scaleHighlightTween.Restart();
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			isMouseOver = true;
			scaleHighlightTween.Restart();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isMouseOver)
			{
				return;
			}

			if (IsEmpty)
			{
				if (Time.time >= coffeeAudioCooldownTimeWhenEmpty)
				{
					AudioManager.Instance.Play(coffeeClickWhenEmptyAudio);
					coffeeAudioCooldownTimeWhenEmpty = Time.time + coffeeAudioCooldown;
				}
			}
			else
			{
				if (Time.time >= coffeeAudioCooldownTimeWhenFull)
				{
					AudioManager.Instance.Play(coffeeClickWhenNotEmptyAudio);
					coffeeAudioCooldownTimeWhenFull = Time.time + coffeeAudioCooldown;
				}

				if (!GameSettings.Instance.IsDebugModeActive)
				{
					clickTween.Restart();
				}
			}

			// Outside debug mode a click only gives feedback; the counter is changed elsewhere.
			if (!GameSettings.Instance.IsDebugModeActive)
			{
				return;
			}

			if (!IsEmpty)
			{
				coffeeCounter.Value--;
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			onMouseEnter?.Invoke();
			isMouseOver = true;
			scaleHighlightTween.Restart();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			onMouseExit?.Invoke();
			isMouseOver = false;
			// Plays the highlight backwards to the scale it started from instead of snapping back.
			scaleHighlightTween.PlayBackwards();
		}

		private void ResetCoffeeCounter(bool displayed)
		{
			if (!displayed)
			{
				coffeeCounter.Value = coffeeCounterMax.Value;
			}
		}
	}
}
