/*
 * Defines an ingredient tracked across a set of items, listed by id in ItemIds. It is serialized
 * after SettingsObjectBase's own fields in both binary and XML, always calling the base first.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// An ingredient the kitchen counts across the items that use it.
    /// </summary>
    [Serializable]
    public class KeyIngredient : SettingsObjectBase
    {
        public string DisplayText { get; set; }

        [XmlSerializeDefault("true")]
        public bool IsActive { get; set; }

        public IdList ItemIds { get; set; }

        [XmlSerializeDefault("0")]
        public int Quantity { get; set; }

        public KeyIngredient()
        {
            // Starts ItemIds as an empty IdList so a new instance can be written at once. The
            // binary Read replaces it with the stored list.
            ItemIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DisplayText = reader.ReadStringNull();
            IsActive = reader.ReadBoolean();
            // The order string, bool, list, Int32 must match Write, or Quantity and the fields
            // before it misload.
            ItemIds = reader.ReadObject<IdList>();
            Quantity = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(DisplayText);
            writer.WriteBoolean(IsActive);
            writer.WriteObject(ItemIds);
            writer.WriteInt32(Quantity);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            DisplayText = reader.ReadString("DisplayText", DisplayText);
            IsActive = reader.ReadBoolean("IsActive", IsActive);
            // In XML the ids sit inside an ItemIds element, one Id element per entry.
            ItemIds = reader.ReadInt32List<IdList>("ItemIds", "Id", ItemIds);
            Quantity = reader.ReadInt32("Quantity", Quantity);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("DisplayText", DisplayText);
            writer.WriteBoolean("IsActive", IsActive);
            writer.WriteInt32List("ItemIds", "Id", ItemIds);
            writer.WriteInt32("Quantity", Quantity);
        }
    }
}
