/*
 * Provides sequence and dictionary helpers: a lookup with a default, batching into fixed-size
 * lists, a null-or-empty test, min and max with a fallback for empty input, and conversions into
 * GuidList and IdList.
 */
using System.Collections.Generic;
using System.Linq;
using Pos;

namespace System.Linq
{
    public static class PosCollectionExtensions
    {
        public static TValue GetByKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            // On a miss this returns defaultValue without storing it, so the dictionary is left
            // unchanged.
            if (!dictionary.TryGetValue(key, out var value))
                value = defaultValue;
            return value;
        }

        /// <summary>
        /// Batches lazily, starting a new list after each full batch so that earlier batches are
        /// not changed. Five items with max 2 yield [a,b], [c,d], [e]. With max 0 the count never
        /// equals max, so every item comes out in one list at the end.
        /// </summary>
        public static IEnumerable<List<T>> InSetsOf<T>(this IEnumerable<T> source, int max)
        {
            var toReturn = new List<T>(max);
            foreach (var item in source)
            {
                toReturn.Add(item);
                if (toReturn.Count == max)
                {
                    yield return toReturn;
                    toReturn = new List<T>(max);
                }
            }
            // This yields the last partial batch. An empty source yields nothing at all, not one
            // empty list.
            if (toReturn.Any())
            {
                yield return toReturn;
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            // Any enumerates at most one element, so a lazy source is not walked in full.
            return source == null || !source.Any();
        }

        public static T MaxOrDefault<T>(this IEnumerable<T> sequence, T defaultValue = default(T))
        {
            // For an empty sequence this returns defaultValue; for a non-empty one the default is
            // ignored. Example: [] gives 0 for int, and [3, 7] gives 7.
            return sequence.DefaultIfEmpty(defaultValue).Max();
        }

        public static T MinOrDefault<T>(this IEnumerable<T> sequence, T defaultValue = default(T))
        {
            return sequence.DefaultIfEmpty(defaultValue).Min();
        }

        public static GuidList ToGuidList(this IEnumerable<Guid> source)
        {
            return new GuidList(source);
        }

        public static GuidList ToGuidList<T>(this IEnumerable<T> source, Func<T, Guid> selector)
        {
            // The selector runs once for each item as the list is built.
            return new GuidList(source.Select(selector));
        }

        public static IdList ToIdList(this IEnumerable<int> source)
        {
            return new IdList(source);
        }

        public static IdList ToIdList<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            return new IdList(source.Select(selector));
        }
    }
}
