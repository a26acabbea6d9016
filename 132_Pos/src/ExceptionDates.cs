/*
 * Keeps ExceptionDate entries as a list, written in binary as an Int32 count then each item, or in
 * XML as repeated ExceptionDate elements.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// ExceptionDates
    /// </summary>
    [Serializable]
    public class ExceptionDates : List<ExceptionDate>, ISerialize, IXmlSerialize {

        void ISerialize.Read(IReader reader) {
            int count = reader.ReadInt32();
            // Sizing the list from the stored count up front avoids regrowth while the loop adds
            // items.
            Capacity = count;
            for (int i = 0; i < count; i++) {
                var item = reader.ReadObject<ExceptionDate>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer) {
            // The count goes first because Read uses it to know how many objects follow.
            writer.WriteInt32(Count);
            foreach (var item in this) {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            reader.ReadObjectListItems<ExceptionDate>("ExceptionDate", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectListItems<ExceptionDate>("ExceptionDate", this);
        }
    }
}
