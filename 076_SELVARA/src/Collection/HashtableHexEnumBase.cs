/*
 * Builds a record on HashtableEnumBaseHex whose slot count comes from enum T's Max member, and
 * registers each slot under its member name.
 */
using System;

namespace SELVARA.Collection
{
    [Obsolete("Use HashRecordFidClass It has more features.")]
    public class HashtableHexEnumBase<T> : HashtableEnumBaseHex<T>
    {
        public HashtableHexEnumBase() : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            for (int ix = 0; ix < hsh.Length; ix++)
                set_field_length(ix, ((T)(object)(ix)).ToString());
        }    
    }
}
