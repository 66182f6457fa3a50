// Stand-in for DOTween (DG.Tweening): DOTween.To, Sequence, settings, and the shortcuts the scripts call; ticks on Engine.OnUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> all = new List<Tween>();

        static DOTween() => Engine.OnUpdate += Tick;

        /// <summary>
        /// Init does nothing in this stub, whereas DOTween's Init sets up its engine and global
        /// settings.
        /// </summary>
        public static void Init()
        {
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            Make(getter, setter, endValue, duration, Color.Lerp);

        /// <summary>
        /// Values move linearly from the start read on the first step in this stub, whereas DOTween
        /// eases by OutQuad unless told otherwise.
        /// </summary>
        static Tweener Make<T>(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp) =>
            new Tweener(() =>
            {
                var start = getter();
                return f => setter(lerp(start, end, f));
            }, duration);

        internal static void Add(Tween t) => all.Add(t);

        internal static int Kill(object target)
        {
            var n = 0;
            foreach (var t in all)
            {
                if (!t.done && t.parent == null && ReferenceEquals(t.target, target))
                {
                    t.done = true;
                    n++;
                }
            }
            return n;
        }

        static void Tick()
        {
            foreach (var t in all.ToArray())
            {
                if (!t.done && !t.paused && t.parent == null)
                {
                    // A callback's exception is logged and the other tweens go on, as in DOTween's safe mode.
                    try
                    {
                        t.Step(Time.deltaTime);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e.GetType().Name + ": " + e.Message);
                    }
                }
            }
            all.RemoveAll(t => t.done || (t.parent != null && t.parent.done));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.paused = true;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.paused = false;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration).SetTarget(t);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            DOTween.To(() => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z),
                endValue, duration).SetTarget(t);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.To(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z),
                endValue, duration).SetTarget(t);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.To(() => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z),
                endValue, duration).SetTarget(t);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.To(() => g.color, c => g.color = c, endValue, duration).SetTarget(g);

        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
