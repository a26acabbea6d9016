/*
 * Holds the automatic order-numbering settings (prefix, item group, numbering method, where the
 * number is shown, and per-item-group numberings) and converts them to and from two formats. The
 * binary pair writes fields by position with no names, so Read must consume exactly what Write
 * produces, in the same order. The XML pair uses named elements, so order there does not matter
 * but the defaults passed in each call do.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class AutoNumberingOptions : ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string AutoNumberPrefix { get; set; }

        [XmlSerializeDefault("null")]
        public int? ItemGroupId { get; set; }

        public ItemGroupAutoNumberingList ItemGroupAutoNumberings { get; set; }

        [XmlSerializeDefault("NumberingMethod.SequenceOrdered")]
        public NumberingMethod NumberingMethod { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowOnChits { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowOnKitchen { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowOnOrderList { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowOnReceipts { get; set; }

        [XmlSerializeDefault("false")]
        public bool UseAutoNumbering { get; set; }

        public AutoNumberingOptions()
        {
            // Starts with an empty list so a newly constructed instance has a list rather than
            // null.
            ItemGroupAutoNumberings = new ItemGroupAutoNumberingList();
        }

        void ISerialize.Read(IReader reader)
        {
            // Fields are read in the sequence Write emits them; reordering, adding or removing one
            // here without the same change in Write shifts every later value, for example swapping
            // two boolean reads silently exchanges ShowOnChits and ShowOnKitchen.
            AutoNumberPrefix = reader.ReadStringNull();
            ItemGroupId = reader.ReadInt32Null();
            // The enum travels as its underlying Int32, so renumbering NumberingMethod members
            // changes the meaning of stored data.
            NumberingMethod = (NumberingMethod)reader.ReadInt32();
            ShowOnChits = reader.ReadBoolean();
            ShowOnKitchen = reader.ReadBoolean();
            ShowOnOrderList = reader.ReadBoolean();
            ShowOnReceipts = reader.ReadBoolean();
            UseAutoNumbering = reader.ReadBoolean();
            ItemGroupAutoNumberings = reader.ReadObject<ItemGroupAutoNumberingList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(AutoNumberPrefix);
            writer.WriteInt32Null(ItemGroupId);
            writer.WriteInt32((Int32)NumberingMethod);
            writer.WriteBoolean(ShowOnChits);
            writer.WriteBoolean(ShowOnKitchen);
            writer.WriteBoolean(ShowOnOrderList);
            writer.WriteBoolean(ShowOnReceipts);
            writer.WriteBoolean(UseAutoNumbering);
            writer.WriteObject(ItemGroupAutoNumberings);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The prefix and item group pass their current values as the second argument, while
            // the enum and booleans pass fixed values matching their XmlSerializeDefault
            // attributes; change both together when altering a default.
            AutoNumberPrefix = reader.ReadString("AutoNumberPrefix", AutoNumberPrefix);
            ItemGroupId = reader.ReadInt32Null("ItemGroupId", ItemGroupId);
            NumberingMethod = reader.ReadEnum("NumberingMethod", NumberingMethod.SequenceOrdered);
            ShowOnChits = reader.ReadBoolean("ShowOnChits", false);
            ShowOnKitchen = reader.ReadBoolean("ShowOnKitchen", false);
            ShowOnOrderList = reader.ReadBoolean("ShowOnOrderList", false);
            ShowOnReceipts = reader.ReadBoolean("ShowOnReceipts", false);
            UseAutoNumbering = reader.ReadBoolean("UseAutoNumbering", false);
            ItemGroupAutoNumberings = reader.ReadObject<ItemGroupAutoNumberingList>("ItemGroupAutoNumberings", ItemGroupAutoNumberings);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("AutoNumberPrefix", AutoNumberPrefix);
            writer.WriteInt32Null("ItemGroupId", ItemGroupId);
            // Write passes the same defaults Read uses, so the two sides agree on the unspecified
            // value.
            writer.WriteEnum("NumberingMethod", NumberingMethod, NumberingMethod.SequenceOrdered);
            writer.WriteBoolean("ShowOnChits", ShowOnChits, false);
            writer.WriteBoolean("ShowOnKitchen", ShowOnKitchen, false);
            writer.WriteBoolean("ShowOnOrderList", ShowOnOrderList, false);
            writer.WriteBoolean("ShowOnReceipts", ShowOnReceipts, false);
            writer.WriteBoolean("UseAutoNumbering", UseAutoNumbering, false);
            writer.WriteObject("ItemGroupAutoNumberings", ItemGroupAutoNumberings);
        }
    }
}
