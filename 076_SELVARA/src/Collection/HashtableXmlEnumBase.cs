/*
 * Builds a record on HashtableEnumBaseXml sized by enum T's Max member, with each slot registered
 * under its member name.
 */
using System;

namespace SELVARA.Collection
{
    public class HashtableXmlEnumBase<T> : HashtableEnumBaseXml<T>
    {
        public HashtableXmlEnumBase() : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            for (int ix = 0; ix < hsh.Length; ix++)
                set_field_length(ix, ((T)(object)(ix)).ToString());
        }
    }
}
