// Stand-in for DOTween's core types: getter/setter delegates, the typed tweener, the hidden updater
// and the value options (DOTween can't be had here).
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Tweens one value read by a getter and written by a setter.</summary>
    public class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly ValueOptions<T> options;
        private readonly T endValue;
        private T start;
        private T end;
        private T fromValue;
        private bool hasFromValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, ValueOptions<T> options, Object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.options = options;
            this.target = target;
        }

        /// <summary>Plays from the end value to the value the target has when it starts.</summary>
        public TweenerCore<T> From()
        {
            isFrom = true;
            return this;
        }

        /// <summary>Plays from the given value; setImmediately shows it on the target at once.</summary>
        public TweenerCore<T> From(T fromValue, bool setImmediately = true)
        {
            this.fromValue = fromValue;
            hasFromValue = true;
            if (setImmediately && !TargetGone) setter(fromValue);
            return this;
        }

        internal override void Startup()
        {
            T current = getter();
            T given = isRelative && !hasFromValue ? options.add(current, endValue) : endValue;
            start = hasFromValue ? fromValue : isFrom ? given : current;
            end = isFrom ? current : given;
        }

        internal override void Apply(float eased) => setter(options.lerp(start, end, eased));
    }

    /// <summary>The hidden object's behaviour that advances every tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>How a tweener mixes values of its type: lerp for the eased value, add for relative ends.</summary>
    public sealed class ValueOptions<T>
    {
        internal readonly Func<T, T, float, T> lerp;
        internal readonly Func<T, T, T> add;

        internal ValueOptions(Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.lerp = lerp;
            this.add = add;
        }
    }

    internal static class ValueOptions
    {
        internal static readonly ValueOptions<float> Float = new((a, b, t) => a + (b - a) * t, (a, b) => a + b);
        internal static readonly ValueOptions<Vector2> Vec2 = new((a, b, t) => a + (b - a) * t, (a, b) => a + b);
        internal static readonly ValueOptions<Vector3> Vec3 = new((a, b, t) => a + (b - a) * t, (a, b) => a + b);
        internal static readonly ValueOptions<Color> Colour = new((a, b, t) => new Color(a.r + (b.r - a.r) * t,
            a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t), null);

        /// <summary>Euler angles, each turning the short way round.</summary>
        internal static readonly ValueOptions<Vector3> Euler = new((a, b, t) => a + new Vector3(Turn(a.x, b.x),
            Turn(a.y, b.y), Turn(a.z, b.z)) * t, (a, b) => a + b);

        private static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
    }
}
