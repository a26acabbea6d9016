/*
 * A list of journal entries. In binary form it is a count followed by each entry, and in XML it is
 * a series of JournalEntryListItem elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Persistence
{
    public class JournalEntryList : List<JournalEntry>, ISerialize, IXmlSerialize
    {
        #region Constructors

        public JournalEntryList()
        {
        }

        public JournalEntryList(IEnumerable<JournalEntry> collection)
            : base(collection)
        {

        }

        #endregion

        void ISerialize.Read(IReader reader)
        {
            var listCount = reader.ReadInt32();
            // Capacity is set once from the count. Setting it below the current Count throws, so
            // Read expects an empty list, and it appends entries rather than replacing them.
            this.Capacity = listCount;

            for (var ndx = 0; ndx < listCount; ndx++)
            {
                var entry = reader.ReadObject<JournalEntry>();
                Add(entry);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var entry in this)
            {
                writer.WriteObject(entry);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("JournalEntryListItem", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("JournalEntryListItem", this);
        }
    }
}
