using System.Collections.Generic;


namespace TransactionManager.BinManagement
{
    /// <summary>
    /// Finds the value whose stored range contains a number, relying on Range treating overlap as
    /// equality.
    /// </summary>
    class RangeDictionary
    {
        /// <summary>
        /// Lookups the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="ranges">The ranges.</param>
        /// <returns></returns>
        public string Lookup(int key, SortedDictionary<Range, string> ranges)
        {
            // Turns the key into a one-point range so the dictionary's comparer can match it
            // against any stored range containing it.
            Range range = new Range(key);
            string value;
            // Returns null when no stored range covers the key.
            return ranges.TryGetValue(range, out value) ? value : null;
        }
    }
}
