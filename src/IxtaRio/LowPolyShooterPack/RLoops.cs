using System;
using System.Collections.Generic;
using System.Linq;
namespace IxtaRio.LowPolyShooterPack
{
    /// <summary>
    /// Extension loops that walk a sequence from its last element to its first. An action that
    /// removes the element it was given from the underlying list leaves every lower index in place,
    /// so no element is skipped.
    /// </summary>
    public static class RLoops
    {
        /// <summary>
        /// ForEach but with re-index (when loop it wont miss ie. myList.RemoveAt(x) )
        /// </summary>
        public static void ForrEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            //Early out.
            if (!enumerable.IsFilled()) return;

            //Iterate elements in local list.
            for (int i = enumerable.Count() - 1; i >= 0; i--)
            {
                // Each step fetches the element by position again, so removing the current element
                // only shifts indices that have already been visited.
                var element = enumerable.ElementAt(i);
                action(element);
            }
        }

        /// <summary>
        /// ForEach Plus GetIndex.
        /// </summary>
        public static void ForrEach<T>(this IEnumerable<T> enumerable, Action<T, int> action)
        {
            //Early out.
            if (!enumerable.IsFilled()) return;

            //Iterate elements in local list.
            for (int i = enumerable.Count() - 1; i >= 0; i--)
            {
                // The index passed is the element's position counted from the front, even though
                // the walk runs backwards.
                var element = enumerable.ElementAt(i);
                action(element, i);
            }
        }

        /// <summary>
        /// ForEach Plus GetIndex and ListReference
        /// </summary>
        public static void ForrEach<T>(this IEnumerable<T> enumerable, Action<T, int, IEnumerable<T>> action)
        {
            //Early out.
            if (!enumerable.IsFilled()) return;

            //Iterate elements in local list.
            for (int i = enumerable.Count() - 1; i >= 0; i--)
            {
                var element = enumerable.ElementAt(i);
                action(element, i, enumerable);
            }
        }

        /// <summary>
        /// Reverse ForEach for Dictionaries by passing it a IEnumerable
        /// </summary>
        public static void ForrEach<T1, T2>(this IEnumerable<KeyValuePair<T1, T2>> enumerable, Action<T1, T2> action)
        {
            //Early out.
            if (enumerable == null) return;

            //Iterate elements in local list.
            for (int i = enumerable.Count() - 1; i >= 0; i--)
            {
                var element = enumerable.ElementAt(i);
                action(element.Key, element.Value);
            }
        }
    }
}
