/*
 * Orders parties by CreatedTime, earliest first, for sorting.
 */
using System.Collections.Generic;

namespace Pos.State.Partying
{
    #region Comparer For Party Creation Time

    public class PartyCreatedTimeComparer : IComparer<Party>
    {
        #region IComparer<T> Implementation

        /// <summary>
        /// Returns -1 or 1 when the times differ and leaves result at 0 when they are equal.
        /// </summary>
        public int Compare (Party party1, Party party2)
        {
            int result = 0;

            if (party1.CreatedTime < party2.CreatedTime)
            {
                result = -1;
            }
            else if (party1.CreatedTime > party2.CreatedTime)
            {
                result = 1;
            }

            return result;
        }

        #endregion
    }

    #endregion
}
