/*
 * Extension that treats a null collection the same as one with no elements, so callers need no
 * separate null check.
 */
using System.Collections.Generic;

namespace Syrator.Collections.Generic
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
