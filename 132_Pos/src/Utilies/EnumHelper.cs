/*
 * Splits an enum value into every declared member whose bits are all set in it, lazily, as an
 * iterator.
 */
namespace Pos.Utilies
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines an extensions class for enumerations.
    /// </summary>
    public static class EnumHelper
    {
        #region Public Methods

        /// <summary>
        /// Retrieves a collection of flags from and enumeration.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static IEnumerable<Enum> GetFlags(this Enum input)
        {
            // HasFlag is true for a zero-valued member, so such a member is always yielded; a
            // declared combination is yielded when all of its bits are present.
            foreach (Enum value in Enum.GetValues(input.GetType()))
                if (input.HasFlag(value))
                    yield return value;
        }
        #endregion
    }
}
