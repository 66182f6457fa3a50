using System;
using System.Collections.Generic;

namespace Standard_Assets.Scripts
{
    public static class Collection
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// Lazy: the action runs for each item only as the sequence is read, so Take(1) stops it.
        /// </summary>
        public static IEnumerable<T> Do<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
                yield return item;
            }
        }
    }
}
