/*
 * Holds a dining table's settings and copies them to a positional binary stream and to named XML
 * elements. In both directions the base class fields come first and this class's fields follow in
 * a fixed order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A dining table of a section, with its shape and the covers it seats.
    /// </summary>
    [Serializable]
    public class Table : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool IsActive { get; set; }

        /// <summary>Picked on the terminal's table screen; not part of the settings data.</summary>
        public bool Selected { get; set; }

        [XmlSerializeDefault("0")]
        public int Capacity { get; set; }

        /// <summary>
        /// MaximumCovers and MinimumCovers are shorts, so they range from -32768 to 32767 and use
        /// the Int16 reader and writer calls.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short MaximumCovers { get; set; }

        [XmlSerializeDefault("0")]
        public short MinimumCovers { get; set; }

        [XmlSerializeDefault("0")]
        public int SectionId { get; set; }

        public TableShapes Shape { get; set; }

        public Table()
        {
        }

        /// <summary>
        /// Reads in the same order and widths as Write; reading a cover count as Int32 would move
        /// SectionId and Shape off their bytes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            IsActive = reader.ReadBoolean();
            Capacity = reader.ReadInt32();
            MaximumCovers = reader.ReadInt16();
            MinimumCovers = reader.ReadInt16();
            SectionId = reader.ReadInt32();
            // An int with no matching TableShapes member is kept as it is, since enum casts do no
            // checking.
            Shape = (TableShapes)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(IsActive);
            writer.WriteInt32(Capacity);
            writer.WriteInt16(MaximumCovers);
            writer.WriteInt16(MinimumCovers);
            writer.WriteInt32(SectionId);
            writer.WriteInt32((int)Shape);
        }

        /// <summary>
        /// Element names here must match those in the XML Write below, or a written table will not
        /// read back.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            IsActive = reader.ReadBoolean("IsActive", IsActive);
            Capacity = reader.ReadInt32("Capacity", Capacity);
            MaximumCovers = reader.ReadInt16("MaximumCovers", MaximumCovers);
            MinimumCovers = reader.ReadInt16("MinimumCovers", MinimumCovers);
            SectionId = reader.ReadInt32("SectionId", SectionId);
            Shape = reader.ReadEnum("Shape", Shape);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("IsActive", IsActive);
            writer.WriteInt32("Capacity", Capacity);
            writer.WriteInt16("MaximumCovers", MaximumCovers);
            writer.WriteInt16("MinimumCovers", MinimumCovers);
            writer.WriteInt32("SectionId", SectionId);
            writer.WriteEnum("Shape", Shape);
        }
    }
}
