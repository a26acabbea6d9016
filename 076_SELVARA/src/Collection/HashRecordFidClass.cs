/*
 * Sizes a record from enum T's Max member and registers each slot under its member name through
 * set_field_length.
 */
using System;

namespace SELVARA.Collection
{
    public class HashRecordFidClass<T> : HashRecordFidBase<T>
    {
        public HashRecordFidClass()
            : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            for (int ix = 0; ix < hsh.Length; ix++) set_field_length(ix, ((T)(object)(ix)).ToString());
        }
    }
}
