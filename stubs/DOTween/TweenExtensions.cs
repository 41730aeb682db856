// Stand-in for DOTween (DG.Tweening): the settings, callbacks, sequence building and playback
// control called on tweens.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static T With<T>(T t, Action<T> set) where T : Tween
        {
            set(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
            => With(t, x => x.ease = ease);

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
            => With(t, x => x.loopType = loopType).SetLoops(loops);

        public static T SetDelay<T>(this T t, float delay) where T : Tween
            => With(t, x => x.delay = delay);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
            => With(t, x => x.autoKill = autoKillOnCompletion);

        /// <summary>The stand-in's clock has no time scale, so independent updates play like the others.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
            => t;

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x.onComplete = action);

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x.onKill = action);

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x.onPlay = action);

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x.onStepComplete = action);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x.onUpdate = action);

        public static Sequence Append(this Sequence s, Tween t)
            => s.Insert(s.duration, t);

        public static Sequence Join(this Sequence s, Tween t)
            => s.Insert(s.lastInsert, t);

        public static Sequence AppendInterval(this Sequence s, float interval)
            => With(s, x => x.duration += interval);
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.isPlaying;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Stop(complete, true);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.Controllable)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.Controllable && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        /// <summary>
        /// DOTween's Restart and Rewind take an includeDelay flag that defaults to true; this stub
        /// has no such flag and always plays the delay again.
        /// </summary>
        public static void Restart(this Tween t)
        {
            t.ToStart(true);
        }

        public static void Rewind(this Tween t)
        {
            t.ToStart(false);
        }
    }
}
