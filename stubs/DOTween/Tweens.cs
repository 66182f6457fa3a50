// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, moved linearly by the engine stand-in's frames.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onStart, onComplete;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool paused, started, done;
        internal Tween parent; // the sequence that runs this tween

        internal Tween() => DOTween.Add(this);

        /// <summary>
        /// Kill takes no complete flag here and never fires onComplete, whereas DOTween's
        /// Kill(true) completes the tween first.
        /// </summary>
        public void Kill() => done = true;

        public bool IsActive() => !done;

        internal abstract void Begin();

        // Time left over once the tween completes, or -1 while it runs.
        internal abstract float Run(float dt);

        internal float Step(float dt)
        {
            // A tween whose target was destroyed is killed with its sequence, as DOTween's safe mode does.
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                parent?.Kill();
                return -1f;
            }
            if (!started)
            {
                started = true;
                Begin();
                onStart?.Invoke();
            }
            var left = done ? -1f : Run(dt);
            if (done)
            {
                return -1f;
            }
            if (left >= 0f)
            {
                done = true;
                onComplete?.Invoke();
            }
            return left;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        readonly float duration;
        Action<float> apply;
        float elapsed;

        // begin reads the start value and gives the setter for a fraction 0..1 of the way.
        internal Tweener(Func<Action<float>> begin, float duration)
        {
            this.begin = begin;
            this.duration = duration;
        }

        internal override void Begin() => apply = begin();

        internal override float Run(float dt)
        {
            elapsed += dt;
            if (duration <= 0f)
            {
                apply(1f);
                return elapsed;
            }
            var cycles = elapsed / duration;
            var yoyo = loopType == LoopType.Yoyo;
            if (loops >= 0 && cycles >= Math.Max(loops, 1))
            {
                var n = Math.Max(loops, 1);
                apply(yoyo && n % 2 == 0 ? 0f : 1f);
                return elapsed - n * duration;
            }
            var cycle = (int)cycles;
            var f = cycles - cycle;
            apply(yoyo && cycle % 2 == 1 ? 1f - f : f);
            return -1f;
        }
    }

    public class Sequence : Tween
    {
        readonly List<object> items = new List<object>();
        int index;

        public Sequence Append(Tween t)
        {
            t.parent = this;
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(callback);
            return this;
        }

        internal override void Begin()
        {
        }

        internal override float Run(float dt)
        {
            while (index < items.Count)
            {
                if (items[index] is TweenCallback callback)
                {
                    callback();
                }
                else if ((dt = ((Tween)items[index]).Step(dt)) < 0f)
                {
                    return -1f;
                }
                if (done)
                {
                    return -1f;
                }
                index++;
            }
            return dt;
        }
    }
}
