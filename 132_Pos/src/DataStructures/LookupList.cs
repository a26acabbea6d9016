/*
 * Keeps an ordered list of values plus a dictionary from each value's key to one of those values,
 * so a lookup by key needs no scan. Keys come from the function passed to the constructor. If a
 * value's key changes after insertion, GetByKey notices the stale entry and rebuilds the
 * dictionary from the list. The list may hold several values that share a key, while the
 * dictionary maps that key to just one of them. Contains, Remove and GetByKey go through the
 * dictionary; indexing, IndexOf and enumeration go through the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pos.DataStructures
{
    /// <summary>
    /// A generic list of objects of type TValue
    /// Allows the insertion, deletion, and modification of an object
    /// Each object inserted is hooked by its key defined in the corresponding KeyFromValueFunc
    /// Requires:
    /// TKey: Must be a ValueType, as it will be used as a Dictionary Key
    /// TValue: Must Override Equals()
    /// </summary>
    public class LookupList<TKey, TValue> : IList<TValue> where TKey : struct where TValue : IEquatable<TValue>
    {
        private List<TValue> _valuesList;
        /// <summary>
        /// Maps each key to one list value with that key; it can go stale when a value's key
        /// changes, and GetByKey then rebuilds it.
        /// </summary>
        private Dictionary<TKey, TValue> _dict_tkey_tvalue;
        Func<TValue, TKey> _keyFromValueFunc;

        public int Count
        {
            get { return _valuesList.Count; }
        }


        public LookupList(Func<TValue, TKey> keyFromValueFunc)
        {
            _valuesList = new List<TValue>();
            _dict_tkey_tvalue = new Dictionary<TKey, TValue>();
            _keyFromValueFunc = keyFromValueFunc;
        }

        /// <summary>
        /// A value whose key is already mapped goes into the list only, so the dictionary keeps the
        /// earlier value; for example, adding A and then B with the same key leaves both in the
        /// list, and GetByKey returns A.
        /// </summary>
        public void Add(TValue item)
        {
            if (!Contains(item))
            {
                _valuesList.Add(item);
                _dict_tkey_tvalue.Add(_keyFromValueFunc(item), item);
            }
            else
                _valuesList.Add(item);
        }

        /// <summary>
        /// A null sequence throws ArgumentNullException; each value goes through Add, so duplicate
        /// keys follow its rules.
        /// </summary>
        public void AddRange(IEnumerable<TValue> values)
        {
            if (values != null)
            {
                foreach (var value in values)
                    Add(value);
            }
            else
                throw new ArgumentNullException();
        }

        public void Clear()
        {
            _valuesList.Clear();
            _dict_tkey_tvalue.Clear();
        }

        public bool ContainsKey(TKey key)
        {
            return _dict_tkey_tvalue.ContainsKey(key);
        }

        public void ForEach(Action<TValue> action)
        {
            _valuesList.ForEach(action);
        }

        public void RemoveAll()
        {
            Clear();
        }

        /// <summary>
        /// Has no setter or initializer, so it stays false.
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// Matches by key, not by Equals, so any value whose key is already mapped counts as
        /// contained; a null item gives false.
        /// </summary>
        public bool Contains(TValue item)
        {
            if (item == null)
                return false;
            return GetByKey(_keyFromValueFunc(item)) != null;
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            _valuesList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes whichever value the item's key is mapped to, which may be a different value that
        /// shares the key.
        /// </summary>
        public bool Remove(TValue item)
        {
            return item != null && RemoveByKey(_keyFromValueFunc(item));
        }

        /// <summary>
        /// Walks backwards so that each RemoveAt shifts only indexes that have already been
        /// visited.
        /// </summary>
        public void RemoveByPredicate(Predicate<TValue> predicate)
        {
            for (var i = _valuesList.Count - 1; i >= 0; i--)
            {
                if (predicate(_valuesList[i]))
                    RemoveAt(i);
            }
        }

        public bool RemoveByKey(TKey key)
        {
            var item = GetByKey(key);

            // The dictionary entry is removed only when the list removal succeeded, and it is
            // dropped even if other list values still share the key.
            return item != null && _valuesList.Remove(item) && _dict_tkey_tvalue.Remove(key);
        }

        /// <summary>
        /// When the stored value's key no longer equals the lookup key, rebuilds the dictionary and
        /// looks up again; the rebuilt keys are computed fresh, so the retry either matches or
        /// misses. A missing key returns default(TValue).
        /// </summary>
        public TValue GetByKey(TKey key)
        {
            TValue item;
            if (_dict_tkey_tvalue.TryGetValue(key, out item))
            {
                if (_keyFromValueFunc(item).Equals(key))
                    return item;
                else
                {
                    RemakeDictionary();
                    return GetByKey(key);
                }
            }
            else
                return default(TValue);
        }

        public int IndexOf(TValue item)
        {
            return _valuesList.IndexOf(item);
        }

        /// <summary>
        /// Requires the item's key to be unmapped, because Dictionary.Add throws on a duplicate
        /// key; the list insert has already happened by then.
        /// </summary>
        public void Insert(int index, TValue item)
        {
            _valuesList.Insert(index, item);
            _dict_tkey_tvalue.Add(_keyFromValueFunc(item), item);
        }

        /// <summary>
        /// After removing the list entry, remaps the key to the first remaining value with that
        /// key, or drops the key when none remains; for example, with list [A(k1), B(k1)],
        /// RemoveAt(0) leaves k1 mapped to B.
        /// </summary>
        public void RemoveAt(int index)
        {
            var item = _valuesList[index];
            _valuesList.RemoveAt(index);
            var key = _keyFromValueFunc(item);
            var next = _valuesList.FindIndex(v => _keyFromValueFunc(v).Equals(key));
            if (next < 0)
                _dict_tkey_tvalue.Remove(key);
            else
                _dict_tkey_tvalue[key] = _valuesList[next];
        }

        /// <summary>
        /// The setter replaces the list entry and rebuilds the dictionary from the list.
        /// </summary>
        public TValue this[int index]
        {
            get { return _valuesList[index]; }
            set { _valuesList[index] = value; RemakeDictionary(); }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return _valuesList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Rebuilds the dictionary from the list in order. When two list items share a key, the
        /// first one is kept.
        /// </summary>
        private void RemakeDictionary()
        {
            _dict_tkey_tvalue = new Dictionary<TKey, TValue>(_valuesList.Count);
            foreach (var val in _valuesList)
            {
                var key = _keyFromValueFunc(val);
                if (!_dict_tkey_tvalue.ContainsKey(key))
                    _dict_tkey_tvalue.Add(key, val);
            }
        }
    }
}
