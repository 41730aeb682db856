// Stand-in for DOTween (DG.Tweening): the static entry points, delegates and enums, and the
// engine hooks that run every tween on the game's clock.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    // Numbers as in DOTween; 0 (DOTween's Unset) and any other value play as OutQuad, the default ease.
    public enum Ease
    {
        Linear = 1, InSine = 2, OutQuad = 6, InOutQuad = 7, InCubic = 8, OutCubic = 9, InOutCubic = 10,
        InOutQuint = 16, OutBack = 27, InBounce = 29, OutBounce = 30
    }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public enum PathType { CatmullRom }

    public enum PathMode { TopDown2D }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ToFloat(null, getter, setter, endValue, duration);
        }

        internal static Tweener ToFloat(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(target, getter, setter, endValue, duration, TweenMath.Lerp);
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Kills the playing tweens made on the target, complete or where they are; nested ones are left to their sequence.</summary>
        internal static void Kill(object target, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.target == target)
                {
                    t.Stop(complete, true);
                }
            }
        }

        /// <summary>Advances every playing tween by one frame; tweens made during it start on the next one.</summary>
        internal static void EngineUpdate(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Stop(false, false);
                    continue;
                }
                if (!t.isPlaying)
                {
                    continue;
                }
                t.Step(deltaTime * t.timeScale);
                if (t.active && t.isComplete && t.autoKill)
                {
                    t.Stop(false, true);
                }
            }
        }

        internal static void EngineReset()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.ToFloat(null, () => value, x => { value = x; onVirtualUpdate(x); }, to, duration);
        }

        /// <summary>The stand-in's clock has no time scale, so ignoreTimeScale changes nothing.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback);
        }
    }
}
