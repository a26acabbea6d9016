using System;
using Syrator.Core;
using Syrator.Foundation;
using Pos.UIControls;

namespace Pos
{
    /// <summary>
    /// Pos label control.
    /// </summary>
    [Serializable]
    public class LabelControl : PanelControl, UIControls.IHasFont
    {
        /////////////////////// PROPERTIES /////////////////////

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [SerializeNull]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public ColorInfo TextColor { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public ColorInfo BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the background type.
        /// </summary>
        public BackgroundType BackgroundType { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        public HorizontalAlignmentType HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        public VerticalAlignmentType VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public ColorInfo BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the border.
        /// </summary>
        /// <value>
        /// The border thickness.
        /// </value>
        public double BorderThickness { get; set; }

        ///////////////////////// METHODS //////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelControl"/> class.
        /// </summary>
        public LabelControl()
            : base(PanelControlType.Label)
        {
            // Starts with a non-null font so a label that never reads a stream still has one; the
            // binary and XML readers can replace it.
            Font = new FontInfo();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // The base panel fields come first in the stream, so this call must stay ahead of the
            // label fields or every later read is shifted.
            base.Read(reader);

            // The field order here must match Write exactly; the binary format has no field names,
            // so a swap reads one field's bytes as another's.
            Text = reader.ReadStringNull();
            TextColor = reader.ReadObject<ColorInfo>();
            BackgroundColor = reader.ReadObject<ColorInfo>();
            Font = reader.ReadObject<FontInfo>();
            // Enums travel as Int32 values, so renumbering a BackgroundType or alignment member
            // changes what stored data means.
            BackgroundType = (BackgroundType)reader.ReadInt32();
            HorizontalTextAlignment = (HorizontalAlignmentType)reader.ReadInt32();
            VerticalTextAlignment = (VerticalAlignmentType)reader.ReadInt32();
            BorderColor = reader.ReadObject<ColorInfo>();
            BorderThickness = reader.ReadDouble();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Text is written with the null-aware string call so a null text reads back as null
            // rather than as some other value.
            writer.WriteStringNull(Text);
            writer.WriteObject(TextColor);
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(Font);
            writer.WriteInt32((int)BackgroundType);
            writer.WriteInt32((int)HorizontalTextAlignment);
            writer.WriteInt32((int)VerticalTextAlignment);
            writer.WriteObject(BorderColor);
            writer.WriteDouble(BorderThickness);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each XML read passes the current value as its default, so a missing element keeps
            // what the constructor or earlier state set.
            Text = reader.ReadString("Text", Text);
            TextColor = reader.ReadObject("TextColor", TextColor);
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            Font = reader.ReadObject("Font", Font);
            BackgroundType = reader.ReadEnum("BackgroundType", BackgroundType);
            BorderColor = reader.ReadObject("BorderColor", BorderColor);
            BorderThickness = reader.ReadDouble("BorderThickness", BorderThickness);
            // The current element name wins when present; otherwise the older name
            // TextHorizontalAlignment is still honoured, and if neither exists the current value
            // stays.
            HorizontalTextAlignment = reader.ReadString("HorizontalTextAlignment", null) == null ? reader.ReadEnum("TextHorizontalAlignment", HorizontalTextAlignment)
                : reader.ReadEnum("HorizontalTextAlignment", HorizontalTextAlignment);
            // Same fallback as the horizontal case, with TextVerticalAlignment as the older
            // element name.
            VerticalTextAlignment = reader.ReadString("VerticalTextAlignment", null) == null ? reader.ReadEnum("TextVerticalAlignment", VerticalTextAlignment)
                : reader.ReadEnum("VerticalTextAlignment", VerticalTextAlignment);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("Text", Text);
            writer.WriteObject("TextColor", TextColor);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("Font", Font);
            writer.WriteEnum("BackgroundType", BackgroundType);
            // Only the current element names are written, so files saved here no longer carry the
            // older alignment names.
            writer.WriteEnum("HorizontalTextAlignment", HorizontalTextAlignment);
            writer.WriteEnum("VerticalTextAlignment", VerticalTextAlignment);
            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteDouble("BorderThickness", BorderThickness);
        }
    }
}
