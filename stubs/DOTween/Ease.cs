// Stand-in for DOTween's Ease and its easing functions (DOTween can't be had here).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InBack,
        OutBack,
        InOutBack,
        InOutFlash
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased share (0..1, Back eases overshoot) of a tween at time share t.</summary>
        public static float Evaluate(Tween tween, float t)
        {
            if (tween.curve != null) return tween.curve.Evaluate(t);
            float s = tween.amplitude;
            switch (tween.ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    s *= 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * t * t * ((s + 1) * t - s);
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                case Ease.InOutFlash:
                    // Amplitude flashes between start and end, each smooth in and out; the period
                    // makes them grow (-1) or fade (1) over time.
                    int flashes = Math.Max(1, (int)MathF.Round(s));
                    float wave = (1 - MathF.Cos(t * flashes * MathF.PI)) / 2;
                    float p = tween.period;
                    return wave * (1 - MathF.Abs(p) * (p < 0 ? 1 - t : t));
                default:
                    return t;
            }
        }
    }
}
