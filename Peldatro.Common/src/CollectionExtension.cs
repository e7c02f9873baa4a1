using System;
using System.Collections.Generic;

namespace Peldatro
{
    public static class CollectionExtension
    {
        /// <summary>
        /// Adds the item when the predicate holds for it.
        /// </summary>
        public static void AddIf<T>(this List<T> list, Func<T, bool> predicate, T item)
        {
            if (predicate(item))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Removes the items the predicate holds for; returns how many went.
        /// </summary>
        public static int RemoveWhere<T>(this List<T> list, Func<T, bool> predicate)
        {
            return list.RemoveAll(item => predicate(item));
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
