using System;
using System.Collections.Generic;
using System.Linq;

namespace Standard_Assets.Scripts
{
    public static class Collection
    {
        /// <summary>
        /// Reads the whole sequence before the first action, so an action cannot change which
        /// items a lazy filter lets through.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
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
