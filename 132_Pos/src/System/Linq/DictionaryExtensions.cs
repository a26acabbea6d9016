/*
 * Adds two helpers for any IDictionary: one returns an existing value or builds and stores a new
 * one, and the other sets a value whether or not the key is already present.
 */
using System;
using System.Collections.Generic;

namespace System.Linq
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
            Func<TKey, TValue> factory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                // The factory runs only on a miss and receives the key. Its result is stored
                // before it is returned, so later calls with the same key reuse it instead of
                // building again.
                value = factory(key);
                dictionary[key] = value;
            }

            return value;
        }

        public static void Upsert<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
                                                TValue updatedValue)
        {
            // Either branch leaves the key mapped to updatedValue; Add is reached only when the
            // key is absent, so it cannot throw for a duplicate key.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = updatedValue;
            }
            else
            {
                dictionary.Add(key, updatedValue);
            }
        }
    }
}
