/*
 * A list of general ledger exports. In binary it is stored as a count followed by each export in
 * list order; in XML it is stored as GLExport item elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GLExports : List<GLExport>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Pre-sizes the list to the stored count. A negative count, or one below the items
            // already present, makes the Capacity setter throw ArgumentOutOfRangeException.
            // Reading appends to the list rather than replacing it.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                Add(reader.ReadObject<GLExport>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var gLExport in this)
            {
                writer.WriteObject(gLExport);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("GLExport", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("GLExport", this);
        }
    }
}
