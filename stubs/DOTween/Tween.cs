// Stand-in for DOTween's Tween, Tweener and the settings extensions (DOTween can't be had here).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Anything that plays over time: position runs from 0 to duration * loops (the delay waits
    /// before it), Render shows one point of a loop on the target.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal float delay;
        internal float delayLeft;
        internal bool autoKill = true;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal float amplitude = 1.70158f;
        internal float period;
        internal bool isRelative;
        internal TweenCallback onComplete;
        internal TweenCallback onPlay;
        internal float position;
        internal bool playing = true;
        internal bool pendingPlay = true;
        internal bool backwards;
        internal bool started;
        internal bool killed;
        internal bool sequenced;
        internal int bornFrame;
        internal Object target;

        internal Tween()
        {
            DOTween.Add(this);
        }

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal bool TargetGone => target is not null && target == null;

        public float Duration() => Full;

        /// <summary>Plays again from the start, waiting the delay first unless told otherwise.</summary>
        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (killed) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            if (started) Goto(0);
            delayLeft = includeDelay ? delay : 0;
            backwards = false;
            playing = true;
            pendingPlay = true;
        }

        /// <summary>Goes back to the start and pauses.</summary>
        public void Rewind()
        {
            if (killed) return;
            if (started) Goto(0);
            // DOTween's Rewind takes includeDelay, true by default; this stub has no such argument
            // and always restores the full delay.
            delayLeft = delay;
            backwards = false;
            playing = false;
        }

        public void PlayBackwards()
        {
            if (killed) return;
            pendingPlay |= !playing;
            backwards = true;
            playing = true;
            delayLeft = 0;
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0)
            {
                Goto(Full);
                onComplete?.Invoke();
            }
            killed = true;
            OnKill();
        }

        internal virtual void OnKill()
        {
        }

        internal virtual void Startup()
        {
        }

        /// <summary>Moves what the target shows within one loop, from loop time "from" to "to".</summary>
        internal abstract void Render(float from, float to);

        internal void Update(float dt)
        {
            if (!playing) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (pendingPlay)
            {
                pendingPlay = false;
                onPlay?.Invoke();
                if (killed || !playing) return;
            }
            Goto(position + (backwards ? -dt : dt));
            if (killed || (backwards ? position > 0 : position < Full)) return;
            playing = false;
            if (backwards) return;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        /// <summary>Driven by a sequence: local is the time since its insert point, delay included.</summary>
        internal void SeqGoto(float local)
        {
            if (killed || TargetGone) return;
            float t = local - delay;
            if (!started && t < 0) return;
            t = Math.Clamp(t, 0, Full);
            if (started && t == position) return;
            bool wasDone = started && position >= Full;
            Goto(t);
            if (t >= Full && !wasDone) onComplete?.Invoke();
        }

        internal void Goto(float to)
        {
            to = Math.Clamp(to, 0, Full);
            if (!started)
            {
                started = true;
                Startup();
            }
            float from = position;
            position = to;
            if (duration <= 0)
            {
                Render(0, 0);
                return;
            }
            int fromLoop = LoopOf(from), toLoop = LoopOf(to);
            float fromTime = from - fromLoop * duration, toTime = to - toLoop * duration;
            if (toLoop > fromLoop)
            {
                Render(fromTime, duration);
                Render(duration, 0);
                Render(0, toTime);
            }
            else if (toLoop < fromLoop)
            {
                Render(fromTime, 0);
                if (to <= 0) return;
                Render(0, duration);
                Render(duration, toTime);
            }
            else
            {
                Render(fromTime, toTime);
            }
        }

        private int LoopOf(float p) => loops > 0 && p >= duration * loops ? loops - 1 : (int)(p / duration);
    }

    /// <summary>A tween of one value of its target.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        internal override void Render(float from, float to)
        {
            if (TargetGone) return;
            Apply(Core.Easing.EaseManager.Evaluate(this, duration > 0 ? to / duration : 1));
        }

        internal abstract void Apply(float eased);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            if (!t.started) t.delayLeft = delay;
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // DOTween also offers SetLoops with a LoopType such as Yoyo; this stub has no loop
            // type, and each loop replays from the start, as LoopType.Restart does.
            t.loops = loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t.SetEase(ease, 1.70158f, 0);

        /// <summary>amplitude: overshoot of Back eases, number of flashes of Flash eases; period: flash decay (-1..1).</summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            return t;
        }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.killed || t.playing || (t.started && !t.backwards && t.position >= t.Full)) return t;
            t.playing = true;
            t.pendingPlay = true;
            return t;
        }

        /// <summary>A null tween is ignored, as DOTween only logs it.</summary>
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null) return t;
            t.playing = false;
            return t;
        }
    }
}
