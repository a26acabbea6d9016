/*
 * Adds a substring test that takes a StringComparison, for example to ignore case.
 */
namespace Pos.Utilities
{
    using System;

    /// <summary>
    /// Provides convenient extension methods for <see cref="String"/> instances which extend the capabilities provided
    /// by the <see cref="String"/> class.
    /// </summary>
    public static class StringExtensions
    {
        #region General

        /// <summary>
        /// Checks whether the source <see cref="String"/> contains the specified value using the specified string 
        /// comparison.
        /// </summary>
        /// <param name="source">The source string.</param>
        /// <param name="toCheck">The value to check for presence.</param>
        /// <param name="comp">The string comparison to use.</param>
        /// <returns></returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // A null source makes the IndexOf result null, and null >= 0 is false, so the method
            // returns false. A null toCheck throws from IndexOf. An empty toCheck matches at index
            // 0 and returns true.
            return source?.IndexOf(toCheck, comp) >= 0;
        }
        #endregion
    }
}
