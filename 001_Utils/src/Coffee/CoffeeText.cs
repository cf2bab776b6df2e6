/*
 * Shows the counter as "current/max" text inside a canvas group that fades in and out when FadeIn
 * and FadeOut are called.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;

namespace Coffee
{
	public class CoffeeText : MonoBehaviour
	{
		[Header("Text")]
		[SerializeField]
		private float fadeDuration = 0.3f;

		[SerializeField]
		private IntReader currentFillAmount;

		[SerializeField]
		private IntReader maxFillAmount;

		[SerializeField]
		private CanvasGroup group;

		private TextMeshProUGUI text;
		private Tween fade;

		private const string Pattern = "{0}/{1}";

		private void Awake()
		{
			text = GetComponent<TextMeshProUGUI>();
			fade = group
				.DOFade(1, fadeDuration)
				.SetAutoKill(false)
				.Pause();
			// The group starts hidden and the fade stays paused until FadeIn restarts it.
			group.alpha = 0;

			// The current value's listener never fires on bind, while the maximum's fires on bind
			// and on enable, so the text is filled at start without a duplicate update.
			currentFillAmount.AutoBindListener(UpdateText, ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
				ScriptableVarUtils.CallMode.NEVER);
			maxFillAmount.AutoBindListener(UpdateText, ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
				ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
		}

		private void UpdateText()
		{
			text.SetText(Pattern, currentFillAmount.Value, maxFillAmount.Value);
		}

		[UsedImplicitly]
		public void FadeIn()
		{
			fade.Restart();
		}

		[UsedImplicitly]
		public void FadeOut()
		{
			// Rewind jumps straight back to the tween's start instead of fading out gradually.
			fade.Rewind();
		}
	}
}
