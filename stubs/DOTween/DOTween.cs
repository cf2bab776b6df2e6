// Stand-in for DOTween's DOTween class: tween creation and the per-frame update (DOTween can't be had here).
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    /// <summary>
    /// Keeps the live tweens and advances them by Time.deltaTime from a hidden object's Update; a
    /// tween starts on the frame after it was made. The object is made on first need and again when
    /// it has been destroyed (the tweens of the old one are dropped with it).
    /// </summary>
    public sealed class DOTween : IDOTweenInit
    {
        private static readonly DOTween Instance = new();
        private static readonly List<Tween> Tweens = new();
        private static DOTweenComponent component;

        private DOTween()
        {
        }

        public static IDOTweenInit Init()
        {
            Ensure();
            return Instance;
        }

        IDOTweenInit IDOTweenInit.SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            Tweens.Capacity = tweenersCapacity + sequencesCapacity;
            return this;
        }

        public static Sequence Sequence() => new();

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new(getter, setter, endValue, duration, ValueOptions.Float, null);

        internal static void Add(Tween t)
        {
            Ensure();
            t.bornFrame = Time.frameCount;
            Tweens.Add(t);
        }

        private static void Ensure()
        {
            if (component != null) return;
            if (component is not null)
            {
                foreach (var t in Tweens)
                    t.killed = true;
                Tweens.Clear();
            }
            var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
            Object.DontDestroyOnLoad(go);
            component = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in Tweens.ToArray())
            {
                if (t.killed || t.sequenced || t.bornFrame == Time.frameCount) continue;
                if (t.TargetGone) t.Kill();
                else t.Update(deltaTime);
            }
            Tweens.RemoveAll(t => t.killed || t.sequenced);
        }
    }
}
