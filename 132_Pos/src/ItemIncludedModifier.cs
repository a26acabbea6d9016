/*
 * Holds one record linking an item to a modifier group, with flags and a position, and copies it
 * to and from two formats: a binary stream through ISerialize and named XML values through
 * IXmlSerialize. The binary pair works only while Read and Write handle the eight fields in the
 * same order and with the same widths, while the XML pair matches values by property name.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos
{
    [Serializable]
    public class ItemIncludedModifier : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Serialization
        public bool AutomaticallyAdd { get; set; }
        public int Id { get; set; }
        public bool IsIncluded { get; set; }
        public int ItemId { get; set; }
        public int ModifierGroupId { get; set; }
        public bool PrintInKitchen { get; set; }
        public Int16 Position { get; set; }
        public bool Plain { get; set; }

        /// <summary>
        /// Fields are read by position, so this sequence must stay identical to Write; swapping
        /// ItemId and ModifierGroupId, both Int32, would load swapped values silently rather than
        /// fail.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AutomaticallyAdd = reader.ReadBoolean();
            Id = reader.ReadInt32();
            IsIncluded = reader.ReadBoolean();
            ItemId = reader.ReadInt32();
            ModifierGroupId = reader.ReadInt32();
            PrintInKitchen = reader.ReadBoolean();
            // Position is read with the Int16 method to match WriteInt16 in Write; reading it with
            // any other width would misalign every field after it.
            Position = reader.ReadInt16();
            Plain = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(AutomaticallyAdd);
            writer.WriteInt32(Id);
            writer.WriteBoolean(IsIncluded);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(ModifierGroupId);
            writer.WriteBoolean(PrintInKitchen);
            writer.WriteInt16(Position);
            writer.WriteBoolean(Plain);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML fallback is the property's current value, so when the reader uses the
            // fallback the property keeps what it had, which is false or 0 on a new instance.
            AutomaticallyAdd = reader.ReadBoolean(nameof(AutomaticallyAdd), AutomaticallyAdd);
            Id = reader.ReadInt32(nameof(Id), Id);
            IsIncluded = reader.ReadBoolean(nameof(IsIncluded), IsIncluded);
            ItemId = reader.ReadInt32(nameof(ItemId), ItemId);
            ModifierGroupId = reader.ReadInt32(nameof(ModifierGroupId), ModifierGroupId);
            PrintInKitchen = reader.ReadBoolean(nameof(PrintInKitchen), PrintInKitchen);
            Position = reader.ReadInt16(nameof(Position), Position);
            Plain = reader.ReadBoolean(nameof(Plain), Plain);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean(nameof(AutomaticallyAdd), AutomaticallyAdd);
            writer.WriteInt32(nameof(Id), Id);
            writer.WriteBoolean(nameof(IsIncluded), IsIncluded);
            writer.WriteInt32(nameof(ItemId), ItemId);
            writer.WriteInt32(nameof(ModifierGroupId), ModifierGroupId);
            writer.WriteBoolean(nameof(PrintInKitchen), PrintInKitchen);
            writer.WriteInt16(nameof(Position), Position);
            writer.WriteBoolean(nameof(Plain), Plain);
        }
        #endregion
    }
}
