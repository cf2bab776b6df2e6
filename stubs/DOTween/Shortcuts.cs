// Stand-in for DOTween's shortcut extensions on Transform, RectTransform, CanvasGroup, Image and
// TextMeshProUGUI (DOTween can't be had here).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => new(() => target.localScale, x => target.localScale = x, endValue, duration, ValueOptions.Vec3, target);

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// Swings the scale towards punch and back, vibrato times more, shrinking to end on the
        /// starting scale; elasticity (0..1) is how far each swing goes past it the other way.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var options = new ValueOptions<Vector3>((start, end, t) =>
            {
                float swing = MathF.Sin(t * (vibrato + 1) * MathF.PI);
                return start + punch * ((swing < 0 ? swing * elasticity : swing) * (1 - t));
            }, null);
            return new TweenerCore<Vector3>(() => target.localScale, x => target.localScale = x, Vector3.zero, duration, options, target);
        }

        /// <summary>
        /// DOTween's DOMove, and its local-move, anchor and size shortcuts, take an optional
        /// snapping argument; these stubs have none and never round values.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration)
            => new(() => target.position, x => target.position = x, endValue, duration, ValueOptions.Vec3, target);

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => new(() => target.localPosition, x => target.localPosition = x, endValue, duration, ValueOptions.Vec3, target);

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration)
            => new(() => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, ValueOptions.Float, target);

        /// <summary>Euler angles, each turning the short way round.</summary>
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration)
            => new(() => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration, ValueOptions.Euler, target);

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => new(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, ValueOptions.Vec2, target);

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => new(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, ValueOptions.Vec2, target);

        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => new(() => target.alpha, x => target.alpha = x, endValue, duration, ValueOptions.Float, target);

        public static TweenerCore<float> DOFade(this Image target, float endValue, float duration)
            => new(() => target.color.a, x => target.color = WithAlpha(target.color, x), endValue, duration, ValueOptions.Float, target);

        public static TweenerCore<float> DOFade(this TextMeshProUGUI target, float endValue, float duration)
            => new(() => target.color.a, x => target.color = WithAlpha(target.color, x), endValue, duration, ValueOptions.Float, target);

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
            => new(() => target.fillAmount, x => target.fillAmount = x, endValue, duration, ValueOptions.Float, target);

        public static TweenerCore<Color> DOColor(this Image target, Color endValue, float duration)
            => new(() => target.color, x => target.color = x, endValue, duration, ValueOptions.Colour, target);

        private static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
