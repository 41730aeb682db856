// Stand-in for DOTween (DG.Tweening): Sequence, a timeline that plays the tweens put in it.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween Tween;
            public float Start, End;
        }

        private readonly List<Item> items = new List<Item>();
        internal float lastInsert;
        private float timeline;
        private int cycle;

        internal Sequence() : base(0, Ease.Linear)
        {
        }

        /// <summary>As DOTween: the tween's delay moves its place, infinite loops become one, and the sequence now drives it.</summary>
        internal Sequence Insert(float at, Tween t)
        {
            // Nothing here refuses a tween already nested elsewhere or a sequence that has
            // started; DOTween rejects both and logs a message.
            DOTween.Remove(t);
            t.parent = this;
            at += t.delay;
            t.delay = 0;
            t.loops = Math.Max(t.loops, 1);
            lastInsert = at;
            var item = new Item { Tween = t, Start = at, End = at + t.duration * t.loops };
            items.Add(item);
            duration = Math.Max(duration, item.End);
            return this;
        }

        internal override void Apply(bool fire)
        {
            int target = Cycle;
            if (target < cycle)
            {
                Traverse(timeline, 0, false);
                cycle = 0;
                timeline = 0;
            }
            while (cycle < target && active)
            {
                float end = Forward(cycle) ? duration : 0;
                Traverse(timeline, end, fire);
                timeline = end;
                cycle++;
                if (loopType == LoopType.Restart)
                {
                    Traverse(duration, 0, false);
                    timeline = 0;
                }
            }
            if (!active)
            {
                return;
            }
            float eased = duration > 0 ? TweenMath.Ease(ease, CyclePosition / duration) * duration : 0;
            float to = Forward(target) ? eased : duration - eased;
            Traverse(timeline, to, fire);
            timeline = to;
        }

        /// <summary>Moves the nested tweens whose span meets [from, to]: in order going forward, in reverse going back.</summary>
        private void Traverse(float from, float to, bool fire)
        {
            bool forward = to >= from;
            float low = Math.Min(from, to), high = Math.Max(from, to);
            for (int n = 0; n < items.Count && active; n++)
            {
                Item item = items[forward ? n : items.Count - 1 - n];
                if (item.End >= low && item.Start <= high)
                {
                    item.Tween.Goto(Math.Clamp(to - item.Start, 0, item.End - item.Start), fire && forward);
                }
            }
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Item item in items)
            {
                item.Tween.Deactivate();
            }
        }
    }
}
