/*
 * Drives the end-of-day overlay from a shared bool, where true fades the image in and false fades
 * it out. Awake hides the screen and its button, zeroes the image alpha and builds two paused,
 * reusable sequences. The fade-in activates the object, fades to fadeAlpha, waits animationDelay
 * and then increments the day number. The fade-out hides the button, fades to zero and finally
 * deactivates the object.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Coffee
{
	public class DayEndScreen : MonoBehaviour
	{
		[Header("Settings")]
		[SerializeField]
		private float fadeDuration = 0.4f;

		[SerializeField]
		private float fadeAlpha = 0.4f;

		[SerializeField]
		private float animationDelay;

		[SerializeField]
		private float fadeOutDelay;

		[SerializeField]
		private BoolReader displayDayEndScreen;

		[SerializeField]
		private IntWriter dayNumber;

		[SerializeField]
		private EventReader buttonShowTrigger;

		[Header("References")]
		[SerializeField]
		private GameObject editorHide;

		[SerializeField]
		private Image image;

		[SerializeField]
		private CanvasGroup buttonCanvasGroup;

		private Sequence fadeInSequence;
		private Sequence fadeOutSequence;

		private void Awake()
		{
			PrepareGameObjects();
			CreateTweens();
			BindListeners();
		}

		private void Start()
		{
			// Because Awake deactivates the object, Start runs only after something activates it
			// again, such as the fade-in's OnPlay, so the button trigger is bound from then on.
			buttonShowTrigger.AutoBindListener(ShowButton);
		}

		private void ShowButton()
		{
			buttonCanvasGroup.gameObject.SetActive(true);
		}

		private void FadeIn()
		{
			// Each fade pauses the other sequence first so the two do not drive the image alpha at
			// the same time.
			fadeOutSequence.Pause();
			fadeInSequence.Restart();
		}

		private void FadeOut()
		{
			fadeInSequence.Pause();
			fadeOutSequence.Restart();
		}

		private void BindListeners()
		{
			displayDayEndScreen.AutoBindListener(display =>
			{
				if (display)
				{
					FadeIn();
				}
				else
				{
					FadeOut();
				}
			});
		}

		private void PrepareGameObjects()
		{
			gameObject.SetActive(false);
			editorHide.SetActive(true);
			buttonCanvasGroup.gameObject.SetActive(false);

			var imageColor = image.color;
			imageColor.a = 0;
			image.color = imageColor;
		}

		private void CreateTweens()
		{
			fadeInSequence = DOTween.Sequence()
				.Append(image
					.DOFade(fadeAlpha, fadeDuration)
				)
				.OnPlay(() => { gameObject.SetActive(true); })
				.AppendInterval(animationDelay)
				.AppendCallback(() => { dayNumber.Value++; } )
				.SetAutoKill(false)
				.Pause();

			fadeOutSequence = DOTween.Sequence()
				.Append(image
					.DOFade(0, fadeDuration)
				)
				.OnPlay(() => { buttonCanvasGroup.gameObject.SetActive(false); })
				.AppendCallback(() => { gameObject.SetActive(false); })
				.SetAutoKill(false)
				.Pause();
		}
	}
}
