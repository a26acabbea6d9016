/*
 * Stores an auto-number prefix paired with an item group id, and a list of such records, each
 * readable and writable in binary and XML form. Binary order is the base fields, then the prefix,
 * then the group id. The list writes its count before its items. On read, the list appends items
 * to whatever it already holds rather than clearing it.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ItemGroupAutoNumbering : SettingsObjectBase
    {
        [SerializeNull]
        public string AutoNumberPrefix { get; set; }

        [XmlSerializeDefault("0")]
        public int ItemGroupId { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AutoNumberPrefix = reader.ReadStringNull();

            ItemGroupId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(AutoNumberPrefix);

            writer.WriteInt32(ItemGroupId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AutoNumberPrefix = reader.ReadString("AutoNumberPrefix", AutoNumberPrefix);

            // The read fallback of 0 here, the 0 passed to the XML write, and the
            // XmlSerializeDefault attribute all give the same default, so change them together.
            ItemGroupId = reader.ReadInt32("ItemGroupId", 0);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("AutoNumberPrefix", AutoNumberPrefix);

            writer.WriteInt32("ItemGroupId", ItemGroupId, 0);
        }
    }

    [Serializable]
    public class ItemGroupAutoNumberingList : List<ItemGroupAutoNumbering>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            // Pre-sizes the backing array to the stored count. A negative count throws
            // ArgumentOutOfRangeException, and so does a count smaller than the number of items
            // the list already holds.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                ItemGroupAutoNumbering item = reader.ReadObject<ItemGroupAutoNumbering>();

                Add(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("ItemGroupAutoNumbering", this, XmlReadListOptions.None);
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (ItemGroupAutoNumbering item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ItemGroupAutoNumbering", this);
        }
    }
}
