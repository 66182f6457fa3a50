/*
 * UnityEvent helpers for one-shot listeners, plus setting an Image's alpha while keeping its
 * colour.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace Standard_Assets.Scripts
{
    public static class UnityEvents
    {
        /// <summary>
        /// Adds a listener that removes itself once it has run.
        /// </summary>
        public static void AddAction(this UnityEvent unityEvent, UnityAction action)
        {
            // once is declared before it is assigned, so the lambda can refer to itself and remove
            // exactly that delegate.
            UnityAction once = null;
            once = () =>
            {
                // The listener removes itself before action runs, so an action that raises the
                // same event again does not reach it a second time.
                unityEvent.RemoveListener(once);
                action();
            };
            unityEvent.AddListener(once);
        }

        public static void AddAction<T>(this UnityEvent<T> unityEvent, UnityAction<T> action)
        {
            UnityAction<T> once = null;
            once = value =>
            {
                unityEvent.RemoveListener(once);
                action(value);
            };
            unityEvent.AddListener(once);
        }

        public static void SetAlpha(this Image image, float alpha)
        {
            // Color is a struct, so it is copied, changed and assigned back to the image.
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
