/*
 * Configures a clock shown on a panel: which kind of clock, its border, its text font and colours,
 * and its background. The default constructor gives it an empty font, and the copy constructor
 * duplicates another clock's settings. Serialization runs the base first and then this class's
 * values in one fixed order. The binary pair writes both enums as single bytes, and the XML pair
 * uses the enum helpers. BorderType alone has an explicit XML default, None, which both reading
 * and writing use.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PanelClock : PanelControl, UIControls.IHasFont
    {
        #region Properties

        public ClockType ClockType { get; set; }
        public ColorInfo BorderColor { get; set; }
        [XmlSerializeDefault("BorderType.None")]
        public BorderType BorderType { get; set; }
        public ColorInfo TextColor { get; set; }
        public FontInfo Font { get; set; }
        public ColorInfo BackgroundColor { get; set; }

        #endregion

        #region Constructors

        public PanelClock()
            : base(PanelControlType.Clock)
        {
            // Starting with a font object means Font is not null before any Read replaces it, and
            // XML Read passes this object as its fallback.
            Font = new FontInfo();
        }
        /// <summary>
        /// This copies layout, style, deletability, font, colours, border and clock type. Font is
        /// shared by reference with the source. It uses the base class's Clock type constructor.
        /// </summary>
        public PanelClock(PanelClock source)
            : base(PanelControlType.Clock)
        {
            // Only the base members listed here are copied; any other base state keeps the value
            // the base constructor gives it.
            ControlStyle = source.ControlStyle;
            IsCanBeDeleted = source.IsCanBeDeleted;
            BorderColor = source.BorderColor;
            BorderType = source.BorderType;
            Left = source.Left;
            Top = source.Top;
            Width = source.Width;
            Height = source.Height;
            CornerRadius = source.CornerRadius;
            Font = source.Font;
            BackgroundColor = source.BackgroundColor;
            TextColor = source.TextColor;
            ClockType = source.ClockType;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // ClockType is stored as an unsigned byte and BorderType as a signed one, so their
            // values must fit 0 to 255 and -128 to 127. On Write the cast keeps only the low byte,
            // so a ClockType of 256 would be stored as 0.
            ClockType = (ClockType)reader.ReadByte();            
            BorderColor = reader.ReadObject<ColorInfo>();
            BorderType = (BorderType)reader.ReadSByte();
            TextColor = reader.ReadObject<ColorInfo>();
            Font = reader.ReadObject<FontInfo>();
            BackgroundColor = reader.ReadObject<ColorInfo>();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)ClockType);            
            writer.WriteObject(BorderColor);
            writer.WriteSByte((sbyte)BorderType);
            writer.WriteObject(TextColor);
            writer.WriteObject(Font);
            writer.WriteObject(BackgroundColor);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ClockType = reader.ReadEnum("ClockType", ClockType);
            BorderColor = reader.ReadObject("BorderColor", BorderColor);
            // BorderType falls back to None, not to its current value, so a file without the
            // element resets it; Write passes None as well, so the two sides agree.
            BorderType = reader.ReadEnum("BorderType", BorderType.None);
            TextColor = reader.ReadObject("TextColor", TextColor);
            Font = reader.ReadObject("Font", Font);
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("ClockType", ClockType);            
            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteEnum("BorderType", BorderType, BorderType.None);
            writer.WriteObject("TextColor", TextColor);
            writer.WriteObject("Font", Font);
            writer.WriteObject("BackgroundColor", BackgroundColor);
        }

        #endregion
    }
}
