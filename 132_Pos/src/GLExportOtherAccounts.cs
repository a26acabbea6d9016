/*
 * Stores GLExportOtherAccount entries as a list, serialized in binary as a leading Int32 count
 * followed by each object, or in XML as GLExportOtherAccount elements.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// GLExportOtherAccounts
    /// </summary>
    [Serializable]
    public class GLExportOtherAccounts : List<GLExportOtherAccount>, ISerialize, IXmlSerialize {

        void ISerialize.Read(IReader reader) {
            int count = reader.ReadInt32();
            // Capacity comes from the stored count, so the adds below need no reallocation; for
            // example, a count of 3 reserves three slots.
            Capacity = count;
            for (int i = 0; i < count; i++) {
                var item = reader.ReadObject<GLExportOtherAccount>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer) {
            // The count must precede the items so the Read loop stops after the right number.
            writer.WriteInt32(Count);
            foreach (var item in this) {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            reader.ReadObjectListItems<GLExportOtherAccount>("GLExportOtherAccount", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectListItems<GLExportOtherAccount>("GLExportOtherAccount", this);
        }
    }
}
