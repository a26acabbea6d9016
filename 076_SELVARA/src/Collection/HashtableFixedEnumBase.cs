/*
 * Lays out a fixed-length record over enum T: the slot count comes from T's Max member, and each
 * slot is registered by member name. GetMessageLength adds up the field lengths.
 */
using System;
using System.Text;

namespace SELVARA.Collection
{
    [Obsolete("Use HashRecordFidClass unless you need PririTo Style Fixed Character Encoding")]
    public class HashtableFixedEnumBase<T> : HashtableEnumBase<T>
    {
        public HashtableFixedEnumBase()
            : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            for (int ix = 0; ix < hsh.Length; ix++)
                set_field_length(ix, ((T)(object)(ix)).ToString());
        }

        /// <summary>
        /// Adds fieldLengths over every slot to give the full fixed message length; lengths 4, 8
        /// and 2 give 14.
        /// </summary>
        public int GetMessageLength()
        {
            int sum = 0;
            for (int idx = 0; idx < hsh.Length; idx++)
            {
                sum += fieldLengths[idx];
            }
            return sum;
        }
    }
}
