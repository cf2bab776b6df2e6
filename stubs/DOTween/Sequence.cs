// Stand-in for DOTween's Sequence (DOTween can't be had here).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens and callbacks placed on one timeline; the sequence alone drives them. Going forward they
    /// are shown in the order they were added, going back in reverse, so later ones win on a shared
    /// target.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float time, Tween tween, TweenCallback callback)> items = new();
        private float lastInsert;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t) => Insert(duration, t);

        /// <summary>Starts together with the tween added last.</summary>
        public Sequence Join(Tween t) => Insert(lastInsert, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.sequenced = true;
            items.Add((atPosition, t, null));
            lastInsert = atPosition;
            duration = Math.Max(duration, atPosition + t.delay + t.Full);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add((atPosition, null, callback));
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Render(float from, float to)
        {
            if (to < from)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    items[i].tween?.SeqGoto(to - items[i].time);
                return;
            }
            for (int i = 0; i < items.Count && !killed; i++)
            {
                var (time, tween, callback) = items[i];
                // At the end every tween ends too, whatever float rounding left of to - time.
                if (tween != null)
                    tween.SeqGoto(to >= duration ? float.PositiveInfinity : to - time);
                else if (!backwards && time >= from && (time < to || to >= duration))
                    callback?.Invoke();
            }
        }

        internal override void OnKill()
        {
            foreach (var item in items)
                item.tween?.Kill();
        }
    }
}
