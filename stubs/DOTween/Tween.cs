// Stand-in for DG.Tweening.Tween / Tweener (DOTween): a value animated from its start to its end
// over a duration, advanced by the engine stand-in's frames (see DOTween). The start value is read
// on the tween's first update; the last step sets the end value exactly. A completed tween is
// killed unless SetAutoKill(false); a tween whose target object was destroyed is killed silently.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
    }

    public enum RotateMode
    {
        // The shortest way round to the end angles.
        Fast,
    }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool started;
        internal bool complete;
        internal bool killed;
        // The object the tween animates, or null (DOTween.To).
        internal UnityEngine.Object target;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal bool TargetDestroyed
        {
            get { return (object)target != null && target == null; }
        }

        // Reads the start value (and makes a relative end value absolute).
        internal abstract void ReadStart();

        // Sets the value at eased fraction t; t = 1 sets the end value exactly.
        internal abstract void Apply(float t);

        internal abstract void ApplyStart();

        // One frame: false once the tween no longer runs.
        internal bool Step(float deltaTime)
        {
            if (killed)
            {
                return false;
            }
            if (TargetDestroyed)
            {
                killed = true;
                return false;
            }
            if (!started)
            {
                ReadStart();
                started = true;
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                Apply(Eased(elapsed / duration));
                return true;
            }
            elapsed = duration;
            Apply(1f);
            complete = true;
            killed = autoKill;
            return false;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                default:
                    return t * (2f - t);
            }
        }

        /// <summary>
        /// Stops the tween for good; with complete, first sets its end value.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && !this.complete && !TargetDestroyed)
            {
                if (!started)
                {
                    ReadStart();
                    started = true;
                }
                Apply(1f);
                this.complete = true;
            }
            killed = true;
        }

        /// <summary>
        /// Puts the start value back and leaves the tween paused at its start.
        /// </summary>
        public void Rewind(bool includeDelay = true)
        {
            if (killed)
            {
                return;
            }
            if (started)
            {
                ApplyStart();
            }
            elapsed = 0f;
            complete = false;
            DOTween.Remove(this);
        }

        /// <summary>
        /// Waits while the tween is alive and not complete.
        /// </summary>
        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }

        class WaitForTween : CustomYieldInstruction
        {
            Tween tween;

            public WaitForTween(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting
            {
                get { return !tween.killed && !tween.complete; }
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }
    }

    // A tween of one value of type T, read and written through a getter and a setter.
    internal class ValueTweener<T> : Tweener
    {
        DOGetter<T> getter;
        DOSetter<T> setter;
        T endValue;
        T start;
        T end;
        Func<T, T, T> add;
        Func<T, T, float, T> lerp;

        public ValueTweener(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, T> add, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.add = add;
            this.lerp = lerp;
        }

        internal override void ReadStart()
        {
            start = getter();
            end = isRelative ? add(start, endValue) : endValue;
        }

        internal override void Apply(float t)
        {
            setter(t >= 1f ? end : lerp(start, end, t));
        }

        internal override void ApplyStart()
        {
            setter(start);
        }
    }
}
