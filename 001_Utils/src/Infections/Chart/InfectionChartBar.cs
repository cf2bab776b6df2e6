/*
 * Draws one bar of a chart column, whose height tweens toward an integer value relative to the
 * chart's current maximum. Initialize must run first: it stores the column, manager and maximum,
 * subscribes to the manager's maximum-change callback and starts the value tween. Both the tween,
 * through the DisplayedValue setter, and a maximum change call Scale, which sets the height and
 * the bubble text.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;
using Utils.Audio;

namespace Infections.Chart
{
    public class InfectionChartBar : MonoBehaviour
    {
        [Header("Visual Settings")]
        [SerializeField] private float changeDuration = 1f;

        [Header("References")]
        [SerializeField] private InfectionChartBarTextBubble textBubble;
        [SerializeField] private BoolReader onShowStatistic;
        [SerializeField] private Image barImage;
        [SerializeField] private AnimationCurve changeEase;
        [SerializeField] private OneShotAudio changeAudio;
        
        private InfectionChartColumn column;
        private RectTransform rectTransform;

        private float maxValue;
        private float displayedValue;
        private InfectionChartManager manager;
        private float MaxHeight => column.MaxHeight;
        private float DisplayedValue
        {
            get => displayedValue;
            set
            {
                displayedValue = value;
                Scale();
            }
        }
        /// <summary>
        /// The target value. The animated figure on screen is displayedValue.
        /// </summary>
        public int Value { get; private set; }

        
        private Tween changeValueTween;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();

            // Whenever the statistic flag becomes false, the legend bubble shrinks away. A true
            // value is ignored here.
            onShowStatistic.AutoBindListener(x =>
            {
                if (x) return;
                HideLegend();
            }, ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY, ScriptableVarUtils.CallMode.ON_BIND);
        }

        public InfectionChartBar Initialize(InfectionChartColumn column, int value, int maxValue, Color color, InfectionChartManager manager, bool playAudio = true)
        {
            this.column = column;
            this.manager = manager;
            this.maxValue = maxValue;

            manager.onMaxChartValueChanged += ChangeMaxValue;

            ChangeValue(value);

            barImage.color = color;
            textBubble.Initialize(color);

            if (playAudio)
            {
                AudioManager.Instance.Play(changeAudio);
            }
            return this;
        }


        public void HideLegend()
        {
            // Skipped when the bubble is already inactive, so repeated calls don't restart the
            // shrink.
            if (!textBubble.gameObject.activeSelf) return;
            textBubble.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(()=> textBubble.gameObject.SetActive(false));
        }

        private void OnDestroy()
        {
            // Relies on Initialize having set manager. Unsubscribing stops the manager from
            // calling a destroyed bar.
            manager.onMaxChartValueChanged -= ChangeMaxValue;
        }

        private void ChangeValue(int newValue)
        {
            // Kill(false) stops a running tween without jumping it to its end, so the new tween
            // starts from the value currently shown.
            changeValueTween?.Kill(false);

            Value = newValue;
            changeValueTween = DOTween.To(() => DisplayedValue, x => DisplayedValue = x, newValue, changeDuration).SetEase(changeEase);
        }

        private void ChangeMaxValue(float newValue)
        {
            maxValue = newValue;
            Scale();
        }

        private void Scale()
        {
            // Height is the shown value's share of the maximum times the column's height: 30 of 60
            // with MaxHeight 200 gives 100. The text truncates, so 29.7 shows as "+ 29".
            float height = DisplayedValue / maxValue * MaxHeight;
            rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, height);
            textBubble.SetText("+ "+ ((int)DisplayedValue));
        }
    }
}
