/*
 * Ties a modifier group id to a position under a unique Int32 Id. The three values are written as
 * Int32, Int32 and Int16 in one fixed binary order, and as named XML elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// A modifier group offered with an item.
    /// </summary>
    [Serializable]
    public class ItemModifierGroup : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public int ModifierGroupId { get; set; }

        /// <summary>
        /// Position is kept as Int16 in both formats, giving a range of -32768 to 32767. Changing
        /// its type would alter the binary layout that ReadInt16 expects.
        /// </summary>
        public short Position { get; set; }

        public ItemModifierGroup()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            ModifierGroupId = reader.ReadInt32();
            Position = reader.ReadInt16();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(ModifierGroupId);
            writer.WriteInt16(Position);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            ModifierGroupId = reader.ReadInt32("ModifierGroupId", ModifierGroupId);
            Position = reader.ReadInt16("Position", Position);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ModifierGroupId", ModifierGroupId);
            writer.WriteInt16("Position", Position);
        }
    }
}
