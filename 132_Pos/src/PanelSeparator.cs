/*
 * Describes a separator line panel control that can carry text, with a font, an outline flag, a
 * color, a thickness and separate horizontal and vertical text alignment, persisted as binary and
 * as XML. Binary Read and Write handle nine values in a fixed order after the base data, and Text
 * goes through the null-aware string calls. The XML reader loads the current keys and then maps
 * older keys onto them. A combined TextAlignment string is split into the two alignment enums, and
 * when present, SeparatorColor and SeparatorThickness replace Color and Thickness.
 */
using System;
using Syrator.Foundation;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public class PanelSeparator : PanelControl, IHasFont
    {
        public FontInfo Font      { get; set; }
        public bool OutlineText { get; set; }
        public ColorInfo Color   { get; set; }
        public byte Thickness { get; set; }

        /// <summary>
        /// Text is marked to allow null in serialization, and the binary Read and Write use the
        /// null-aware string calls to match.
        /// </summary>
        [SerializeNull]
        public string Text { get; set; }
        public HorizontalAlignmentType HorizontalTextAlignment { get; set; }
        public ColorInfo      TextColor                 { get; set; }
        public ColorInfo      TextOutlineColor          { get; set; }
        public VerticalAlignmentType   VerticalTextAlignment   { get; set; }

        /// <summary>
        /// Only Font gets a value here: the colors and Text stay null, and the alignments,
        /// thickness and outline flag start at their zero values.
        /// </summary>
        public PanelSeparator() : base(PanelControlType.Separator)
        {
            Font = new FontInfo();
        }

        #region Read and Write
        /// <summary>
        /// The order must match Write exactly, including the byte-sized Thickness and the two
        /// alignment enums, which are stored as Int32.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Font            = reader.ReadObject<FontInfo>();
            OutlineText     = reader.ReadBoolean();
            Color          = reader.ReadObject<ColorInfo>();
            Thickness       = reader.ReadByte();
            Text            = reader.ReadStringNull();
            // The enum is stored by its numeric value, so reordering the enum's members would
            // change what existing streams decode to.
            HorizontalTextAlignment   = (HorizontalAlignmentType)reader.ReadInt32();
            TextColor       = reader.ReadObject<ColorInfo>();
            TextOutlineColor = reader.ReadObject<ColorInfo>();
            VerticalTextAlignment     = (VerticalAlignmentType)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Font);
            writer.WriteBoolean(OutlineText);
            writer.WriteObject(Color);
            writer.WriteByte(Thickness);
            writer.WriteStringNull(Text);
            writer.WriteInt32((Int32)HorizontalTextAlignment);
            writer.WriteObject(TextColor);
            writer.WriteObject(TextOutlineColor);
            writer.WriteInt32((Int32)VerticalTextAlignment);
        }

        /// <summary>
        /// Each key falls back to the current value, so a missing key keeps the constructor's
        /// state.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Font            = reader.ReadObject("Font",             Font);
            OutlineText     = reader.ReadBoolean("OutlineText",     OutlineText);
            Color           = reader.ReadObject("Color",           Color);
            Thickness       = reader.ReadByte("Thickness",          Thickness);
            Text            = reader.ReadString("Text",             Text);
            HorizontalTextAlignment   = reader.ReadEnum("HorizontalTextAlignment", HorizontalTextAlignment);
            TextColor       = reader.ReadObject("TextColor",        TextColor);
            TextOutlineColor = reader.ReadObject("TextOutlineColor", TextOutlineColor);
            VerticalTextAlignment     = reader.ReadEnum("VerticalTextAlignment",   VerticalTextAlignment);


            // The legacy combined value names the horizontal part first and then the vertical
            // part, with Middle meaning horizontal center. For example, "MiddleBottom" yields
            // Center and Bottom. A string that matches no case leaves both alignments as they were
            // read above.
            var oldTextAlignmentType = reader.ReadString("TextAlignment", null);
            if (oldTextAlignmentType != null)
            {
                switch (oldTextAlignmentType)
                {
                    case "LeftTop":
                        HorizontalTextAlignment = HorizontalAlignmentType.Left;
                        VerticalTextAlignment = VerticalAlignmentType.Top;
                        break;
                    case "LeftCenter":
                        HorizontalTextAlignment = HorizontalAlignmentType.Left;
                        VerticalTextAlignment = VerticalAlignmentType.Center;
                        break;
                    case "LeftBottom":
                        HorizontalTextAlignment = HorizontalAlignmentType.Left;
                        VerticalTextAlignment = VerticalAlignmentType.Bottom;
                        break;
                    case "MiddleTop":
                        HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        VerticalTextAlignment = VerticalAlignmentType.Top;
                        break;
                    case "MiddleCenter":
                        HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        VerticalTextAlignment = VerticalAlignmentType.Center;
                        break;
                    case "MiddleBottom":
                        HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        VerticalTextAlignment = VerticalAlignmentType.Bottom;
                        break;
                    case "RightTop":
                        HorizontalTextAlignment = HorizontalAlignmentType.Right;
                        VerticalTextAlignment = VerticalAlignmentType.Top;
                        break;
                    case "RightCenter":
                        HorizontalTextAlignment = HorizontalAlignmentType.Right;
                        VerticalTextAlignment = VerticalAlignmentType.Center;
                        break;
                    case "RightBottom":
                        HorizontalTextAlignment = HorizontalAlignmentType.Right;
                        VerticalTextAlignment = VerticalAlignmentType.Bottom;
                        break;
                }
            }

            // This is read after Color, so a legacy SeparatorColor that is present overrides it.
            var oldSeparatorColor     = reader.ReadObject<ColorInfo>("SeparatorColor", null);
            if (oldSeparatorColor != null)
            {
                Color = oldSeparatorColor;
            }

            // Zero marks absence, so a legacy thickness of 0 leaves Thickness unchanged, while a
            // value such as 3 replaces it.
            var oldDefaultSeparatorThickness     = reader.ReadByte("SeparatorThickness", 0);
            if (oldDefaultSeparatorThickness != 0)
            {
                Thickness = oldDefaultSeparatorThickness;
            }
        }

        /// <summary>
        /// Only the newer keys are written, so TextAlignment, SeparatorColor and SeparatorThickness
        /// are gone once the file is saved again.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("Font",            Font);
            writer.WriteBoolean("OutlineText", OutlineText);
            writer.WriteObject("Color",           Color);
            writer.WriteByte("Thickness",          Thickness);
            writer.WriteString("Text",            Text);
            writer.WriteEnum("HorizontalTextAlignment", HorizontalTextAlignment);
            writer.WriteObject("TextColor",        TextColor);
            writer.WriteObject("TextOutlineColor", TextOutlineColor);
            writer.WriteEnum("VerticalTextAlignment",   VerticalTextAlignment);
        }
        #endregion
    }
}
