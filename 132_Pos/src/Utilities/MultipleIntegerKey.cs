/*
 * A composite key made of an ordered, non-empty list of integers, for use in dictionaries and
 * sets. The constructor copies the values. Equals compares them in order, GetHashCode combines
 * them in order, and ToString builds a comma-separated form once and caches it. All of this relies
 * on the array never changing after construction.
 */
namespace Pos.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Defines a key the contains multiple integer values.
    /// </summary>
    public class MultipleIntegerKey : IEquatable<MultipleIntegerKey>
    {
        #region Private Fields

        /// <summary>
        /// Filled by a copy in the constructor and never written afterward.
        /// </summary>
        private readonly int[] _keys;

        /// <summary>
        /// Built on the first ToString call and null until then.
        /// </summary>
        private string _stringValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the MutipleIntegerKey class with the provided key parts.
        /// </summary>
        /// <param name="keys"></param>
        public MultipleIntegerKey(params int[] keys)
        {
            // Null or zero values throw InvalidOperationException, so every key has at least one
            // part.
            if (keys == null || keys.Length == 0)
                throw new InvalidOperationException();

            // Copying means later changes to the caller's params array cannot alter the key.
            _keys = keys.ToArray();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the keys in the multiple key class by their index.
        /// </summary>
        public int this[int index]
        {
            // An index outside 0 to KeyCount - 1 throws IndexOutOfRangeException.
            get { return _keys[index]; }
        }

        /// <summary>
        /// Gets the count of keys in the multiple integer key.
        /// </summary>
        public int KeyCount
        {
            get { return _keys.Length; }
        }

        /// <summary>
        /// Gets an enumeration of the keys provided.
        /// </summary>
        public IEnumerable<int> Keys
        {
            get { return _keys; }
        }

        #endregion

        #region IEquatable<MultipleIntegerKey> Members

        /// <summary>
        /// Determines whether the given multiple integer key is equal to the current
        /// instance.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(MultipleIntegerKey other)
        {
            // Keys of different lengths fail early, before any element is compared.
            if (other == null || other._keys.Length != _keys.Length)
                return false;

            // Order matters: the keys (1, 2) and (2, 1) are not equal.
            return _keys.SequenceEqual(other._keys);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the given object is equal to the current instance.
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            var multipleIntegerKey = obj as MultipleIntegerKey;

            // A null object, or an object of another type, gives false.
            return multipleIntegerKey != null && this.Equals(multipleIntegerKey);
        }

        /// <summary>
        /// Gets the hashcode of the multiple integer key.
        /// </summary>
        public override int GetHashCode()
        {
            // For the keys (1, 2): 17 * 23 + 1 = 392, then 392 * 23 + 2 = 9018. Overflow wraps
            // silently in the default unchecked context. Equal sequences always produce equal
            // hashes, which keeps the hash consistent with Equals.
            int hash = 17;
            for (int i = 0; i < _keys.Length; ++i)
                hash = hash * 23 + _keys[i].GetHashCode();

            return hash;
        }

        /// <summary>
        /// Returns the string value of the MultipleIntegerKey in the form of a sequence of 
        /// integers delimited by a Comma and a space.
        /// </summary>
        public override string ToString()
        {
            if (_stringValue == null)
            {
                // A single key such as (5) gives "5" with no separator.
                if (_keys.Length == 1)
                    _stringValue = _keys[0].ToString();
                else
                {
                    int i;
                    // The loop stops one short of the end and leaves i at the last index. For (1,
                    // 2, 3) it builds "1, 2, " and then appends "3", so there is no trailing
                    // separator.
                    for (i = 0; i < _keys.Length - 1; ++i)
                        _stringValue += _keys[i] + ", ";
                    _stringValue += _keys[i];
                }
            }

            return _stringValue;
        }
        #endregion
    }
}
