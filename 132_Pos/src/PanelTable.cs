/*
 * Stores the settings of a table drawn on a panel: rotation, an integer table id, text font and
 * colour, and seat and main colours. The binary and XML pairs run the base first and then these
 * six values in the same order. XML reading also accepts an older TableColor element, which Write
 * never produces.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PanelTable : PanelControl, UIControls.IHasFont
    {
        #region Properties

        public short Rotation { get; set; }
        public int TableId { get; set; }
        public ColorInfo TextColor { get; set; }
        public FontInfo Font { get; set; }
        public ColorInfo SeatColor { get; set; }
        public ColorInfo Color { get; set; }

        #endregion

        #region Constructors

        public PanelTable()
            : base(PanelControlType.Table)
        {
            // Font starts as a real object, so on a fresh instance XML Read has a non-null
            // fallback when no Font element is present.
            Font = new FontInfo();
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Rotation = reader.ReadInt16();
            TableId = reader.ReadInt32();
            TextColor = reader.ReadObject<ColorInfo>();
            Font = reader.ReadObject<FontInfo>();
            SeatColor = reader.ReadObject<ColorInfo>();
            Color = reader.ReadObject<ColorInfo>();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16(Rotation);
            writer.WriteInt32(TableId);
            writer.WriteObject(TextColor);
            writer.WriteObject(Font);
            writer.WriteObject(SeatColor);
            writer.WriteObject(Color);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Rotation = reader.ReadInt16("Rotation", Rotation);
            TableId = reader.ReadInt32("TableId", TableId);
            TextColor = reader.ReadObject("TextColor", TextColor);
            Font = reader.ReadObject("Font", Font);
            SeatColor = reader.ReadObject("SeatColor", SeatColor);
            Color = reader.ReadObject("Color", Color);

            // Backwards compatible
            ColorInfo legacyTableColor = reader.ReadObject<ColorInfo>("TableColor", null);
            if (legacyTableColor != null)
            {
                Color = legacyTableColor;
            }
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16("Rotation", Rotation);
            writer.WriteInt32("TableId", TableId);
            writer.WriteObject("TextColor", TextColor);
            writer.WriteObject("Font", Font);
            writer.WriteObject("SeatColor", SeatColor);
            writer.WriteObject("Color", Color);
        }

        #endregion
    }
}
