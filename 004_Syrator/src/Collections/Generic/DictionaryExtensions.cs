/*
 * Extension helpers for dictionaries: copying every entry from one dictionary into another,
 * fetching a value or inserting a new default-constructed one, removing a set of keys, and
 * converting a string-to-string dictionary into NameValuePairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Collections.Generic
{
    public static class DictionaryExtensions
    {
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> source, IDictionary<TKey, TValue> collection)
        {
            foreach (var item in collection)
            {
                // IDictionary.Add throws on a key already in source, so a duplicate stops the copy
                // partway and the entries added before it stay.
                source.Add(item);
            }
        }

        public static TValue GetOrCreateValue<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key)
            where TValue : new()
        {
            // A missing key gets a fresh TValue stored before it is returned, so later calls for
            // the same key return that same instance.
            if (!source.TryGetValue(key, out var value))
            {
                value = new TValue();
                source.Add(key, value);
            }
            return value;
        }

        public static void Remove<TKey, TValue>(this Dictionary<TKey, TValue> source, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                source.Remove(key);
            }
        }

        public static NameValuePairs ToNameValuePairs(this IDictionary<string, string> source)
        {
            // A null source yields null rather than an empty NameValuePairs.
            if (source == null)
                return null;

            return new NameValuePairs(source.Select(i => new NameValuePair(i.Key, i.Value)));
        }
    }
}
