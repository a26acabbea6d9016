/*
 * Shared helpers for the mappers: turn DateTime into DateTimeOffset, map lists, enumerables and
 * dictionaries into arrays, and turn default or empty values into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.DalneTo.Mappers
{
    internal static class MappingUtilities
    {
        public static DateTimeOffset ConvertDateTime(DateTime dateTime)
        {
            // Unspecified kind is read as UTC, giving a zero offset; Local and Utc values keep
            // their kind, so a Local time takes the machine's offset.
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            }

            return new DateTimeOffset(dateTime);
        }

        public static TOut[] MapCollection<TIn, TOut>(IReadOnlyList<TIn> input, Func<TIn, TOut> map)
        {
            // Empty input returns the shared empty array instead of allocating.
            if (input.Count == 0)
            {
                return Array.Empty<TOut>();
            }

            var outArray = new TOut[input.Count];
            for (int i = 0; i < input.Count; i++)
            {
                outArray[i] = map(input[i]);
            }

            return outArray;
        }

        /// <summary>
        /// The enumerable is materialised once with ToArray and then mapped by the list overload.
        /// </summary>
        public static TOut[] MapCollection<TIn, TOut>(IEnumerable<TIn> input, Func<TIn, TOut> map) =>
            MapCollection(input.ToArray(), map);

        public static TOut[] MapCollection<TIn, TInKey, TOut>(
            IReadOnlyDictionary<TInKey, TIn> input,
            Func<KeyValuePair<TInKey, TIn>, TOut> map)
        {
            if (input.Count == 0)
            {
                return Array.Empty<TOut>();
            }

            var outArray = new TOut[input.Count];
            var i = 0;
            // Output follows the dictionary's enumeration order.
            foreach (var kvp in input)
            {
                outArray[i++] = map(kvp);
            }

            return outArray;
        }

        public static T? ResolveNullable<T>(T value)
            where T : struct, IEquatable<T> =>
            value.Equals(default(T)) ? (T?)null : value;

        public static string ResolveNullable(string value) =>
            string.IsNullOrEmpty(value) ? null : value;

        /// <summary>
        /// The value is converted first, so DateTime.MinValue with Unspecified or Utc kind equals
        /// the default DateTimeOffset and becomes null.
        /// </summary>
        public static DateTimeOffset? ResolveNullable(DateTime value) =>
            ResolveNullable(ConvertDateTime(value));
    }
}
