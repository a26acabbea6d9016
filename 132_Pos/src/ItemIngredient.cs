/*
 * Links an ingredient item to a position under its own unique Id. The three values are written as
 * Int32, Int32 and Int16 in one fixed binary order, and by name in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// An item used as an ingredient of another item.
    /// </summary>
    [Serializable]
    public class ItemIngredient : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public int ItemId { get; set; }

        /// <summary>
        /// Position is an Int16 in both formats, so only values from -32768 to 32767 fit. Widening
        /// it would change the binary layout that ReadInt16 expects.
        /// </summary>
        public short Position { get; set; }

        public ItemIngredient()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            ItemId = reader.ReadInt32();
            Position = reader.ReadInt16();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemId);
            writer.WriteInt16(Position);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            ItemId = reader.ReadInt32("ItemId", ItemId);
            Position = reader.ReadInt16("Position", Position);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt16("Position", Position);
        }
    }
}
