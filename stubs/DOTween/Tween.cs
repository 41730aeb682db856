// Stand-in for DOTween (DG.Tweening): Tween and Tweener, played frame by frame on the game's clock
// with delays, loops (Restart, Yoyo, -1 = forever), eases and callbacks.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float timeScale = 1;
        internal object target;
        internal Sequence parent;
        internal bool active = true, isPlaying = true, autoKill = true, isComplete;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete, onUpdate, onPlay, onStepComplete, onKill;
        private float elapsedDelay, position;
        private int completedLoops;
        private bool playedOnce;
        private protected bool startupDone;

        internal Tween(float duration, Ease ease)
        {
            this.duration = duration;
            this.ease = ease;
            DOTween.Add(this);
        }

        /// <summary>The loop being played (the last one once complete).</summary>
        internal int Cycle => isComplete ? loops - 1 : completedLoops;

        internal float CyclePosition => isComplete ? duration : position;

        internal bool Forward(int cycle) => loopType != LoopType.Yoyo || cycle % 2 == 0;

        internal bool Controllable => active && parent == null;

        /// <summary>Captures the from-values, at the first frame the tween plays (after its delay).</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the target to the current Cycle and CyclePosition.</summary>
        internal abstract void Apply(bool fire);

        internal void Step(float deltaTime)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
            }
            Goto(completedLoops * duration + position + deltaTime, true);
        }

        /// <summary>Moves to a time from the start (loops included); fire = run the callbacks of what is passed.</summary>
        internal void Goto(float time, bool fire)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            if (fire && !playedOnce)
            {
                playedOnce = true;
                if (!Call(onPlay))
                {
                    return;
                }
            }
            int previousLoops = completedLoops;
            bool wasComplete = isComplete;
            if (duration <= 0 || loops >= 0 && time + 1e-5f >= duration * loops)
            {
                loops = Math.Max(loops, 1);
                completedLoops = loops;
                position = duration;
                isComplete = true;
                isPlaying = false;
            }
            else
            {
                completedLoops = (int)(time / duration);
                position = time - completedLoops * duration;
                isComplete = false;
            }
            Apply(fire);
            if (!active || !fire || !Call(onUpdate))
            {
                return;
            }
            for (int i = previousLoops; i < completedLoops; i++)
            {
                if (!Call(onStepComplete))
                {
                    return;
                }
            }
            if (isComplete && !wasComplete)
            {
                Call(onComplete);
            }
        }

        private bool Call(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
            return active;
        }

        /// <summary>Back to the start, delay included; play = play from there.</summary>
        internal void ToStart(bool play)
        {
            if (!Controllable)
            {
                return;
            }
            elapsedDelay = 0;
            if (startupDone)
            {
                Goto(0, false);
            }
            isPlaying = play;
        }

        /// <summary>Kills the tween (completing it first if asked and it can end); notify = run OnKill.</summary>
        internal void Stop(bool complete, bool notify)
        {
            if (!Controllable)
            {
                return;
            }
            if (complete && !isComplete && loops >= 0)
            {
                Goto(duration * loops, true);
                if (!active)
                {
                    return;
                }
            }
            Deactivate();
            DOTween.Remove(this);
            if (notify && onKill != null)
            {
                onKill();
            }
        }

        internal virtual void Deactivate()
        {
            active = false;
            isPlaying = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration, Ease.OutQuad)
        {
        }

        /// <summary>As DOTween: sets a new end (and duration), snaps the start to the current value if asked, and rewinds to the start.</summary>
        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
        {
            SetEnd(newEndValue, snapStartValue);
            if (newDuration > 0)
            {
                duration = newDuration;
            }
            if (startupDone)
            {
                Goto(0, false);
            }
            return this;
        }

        internal abstract void SetEnd(object endValue, bool snapStart);
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of one value: from what the getter reads at startup to the end value.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> resolveEnd;
        private T endValue, from, to;

        /// <summary>lerp(from, to, eased) gives the values between the ends; resolveEnd(from, endValue) gives the end when it depends on the start.</summary>
        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> resolveEnd = null) : base(duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.resolveEnd = resolveEnd ?? ((from, end) => end);
        }

        internal override void Startup()
        {
            from = getter();
            to = resolveEnd(from, endValue);
        }

        internal override void Apply(bool fire)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                return;
            }
            float t = duration > 0 ? CyclePosition / duration : 1;
            if (!Forward(Cycle))
            {
                t = 1 - t;
            }
            setter(t <= 0 ? from : t >= 1 ? to : lerp(from, to, TweenMath.Ease(ease, t)));
        }

        internal override void SetEnd(object endValue, bool snapStart)
        {
            this.endValue = (T)endValue;
            if (startupDone)
            {
                if (snapStart)
                {
                    from = getter();
                }
                to = resolveEnd(from, this.endValue);
            }
        }
    }
}
