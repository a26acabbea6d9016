/*
 * Describes a category navigator panel control with background and border colors, an opacity and a
 * shared button template, persisted as binary and as XML. The binary form handles the four values
 * in a fixed order after the base data. The XML reader first loads the current keys and then folds
 * older top-level button keys (colors, font, style, size and shadow) into the template. An older
 * layout therefore keeps its look when loaded, and it is written back only in the newer shape.
 */
using System;
using Syrator.Foundation;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public class PanelMenuCategoryNavigator : PanelControl, IHasButtonTemplate
    {
        public ColorInfo                BackgroundColor     { get; set; }
        public ColorInfo                BorderColor         { get; set; }
        public double                   BackgroundOpacity   { get; set; }
        public PanelButtonTemplate      ButtonTemplate      { get; set; }

        /// <summary>
        /// This collection is held only at runtime: it is kept out of both formats, and only the
        /// constructor gives it a value, an empty collection.
        /// </summary>
        [XmlSerializeIgnore]
        [Syrator.Settings.Common.TypingIgnore]
        [SerializeIgnore]
        public PanelButtons PanelButtons { get; set; }

        /// <summary>
        /// BackgroundColor and BorderColor stay null until they are set or read, while the template
        /// starts with a default font.
        /// </summary>
        public PanelMenuCategoryNavigator() : base(PanelControlType.CategoryNavigator)
        {
            ButtonTemplate              = new PanelButtonTemplate { Font = new FontInfo() };
            PanelButtons                = new PanelButtons();
            BackgroundOpacity = 0.75;
        }

        #region Read and Write
        /// <summary>
        /// The order must match Write exactly: the two colors, then the opacity, then the template.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BackgroundColor     = reader.ReadObject<ColorInfo>();
            BorderColor         = reader.ReadObject<ColorInfo>();
            BackgroundOpacity   = reader.ReadDouble();
            ButtonTemplate      = reader.ReadObject<PanelButtonTemplate>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(BackgroundColor);
            writer.WriteObject(BorderColor);
            writer.WriteDouble(BackgroundOpacity);
            writer.WriteObject(ButtonTemplate);
        }

        /// <summary>
        /// Each key falls back to the current value, so a missing key keeps what the constructor or
        /// the binary form set.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BackgroundColor     = reader.ReadObject("BackgroundColor",   BackgroundColor);
            BorderColor         = reader.ReadObject("BorderColor",       BorderColor);
            BackgroundOpacity   = reader.ReadDouble("BackgroundOpacity", BackgroundOpacity);
            ButtonTemplate      = reader.ReadObject<PanelButtonTemplate>("ButtonTemplate", ButtonTemplate);

#pragma warning disable 612
            // The legacy keys are read after ButtonTemplate so that their values override the
            // template's own values. Each one applies only when its key is present, which shows up
            // as a non-null result.
            var oldDefaultTextColor     = reader.ReadObject<ColorInfo>("TextColor", null);
            if (oldDefaultTextColor != null)
            {
                ButtonTemplate.TextColor = oldDefaultTextColor;
            }

            var oldDefaultSelectedColor = reader.ReadObject<ColorInfo>("SelectedColor", null);
            if (oldDefaultSelectedColor != null)
            {
                ButtonTemplate.SelectedColor = oldDefaultSelectedColor;
            }

            var oldDefaultButtonFont    = reader.ReadObject<FontInfo>("Font", null);
            if (oldDefaultButtonFont != null)
            {
                ButtonTemplate.Font = oldDefaultButtonFont;
            }

            var oldDefaultButtonColor     = reader.ReadObject<ColorInfo>("ButtonBackgroundColor", null);
            if (oldDefaultButtonColor != null)
            {
                ButtonTemplate.BackgroundColor = oldDefaultButtonColor;
            }

            // Reading as a string first detects whether the key is present. Only then is it parsed
            // as an enum; the template keeps its style when parsing fails.
            var oldDefaultStyleType     = reader.ReadString("ButtonStyleType", null);
            if (oldDefaultStyleType != null)
            {
                ButtonTemplate.StyleType = reader.ReadEnum("ButtonStyleType", ButtonTemplate.StyleType);
            }

            // Zero serves as the absence marker, so a stored width of 0 is ignored and the
            // template keeps its width; a stored 120, for example, replaces it.
            var oldDefaultButtonWidth     = reader.ReadInt16("ButtonWidth", 0);
            if (oldDefaultButtonWidth != 0)
            {
                ButtonTemplate.Width = oldDefaultButtonWidth;
            }

            // Height follows the same zero-means-absent rule as width.
            var oldDefaultButtonHieght     = reader.ReadInt16("ButtonHeight", 0);
            if (oldDefaultButtonHieght != 0)
            {
                ButtonTemplate.Height = oldDefaultButtonHieght;
            }

            // The key is probed as a string in the same way as the style type. When the key is
            // present, the boolean parse falls back to false.
            var oldDefaultButtonshadowEnabled     = reader.ReadString("ButtonShadowEnabled", null);
            if (oldDefaultButtonshadowEnabled != null)
            {
                ButtonTemplate.ShadowEnabled = reader.ReadBoolean("ButtonShadowEnabled", false);
            }
#pragma warning restore 612
        }

        /// <summary>
        /// Only the newer keys are written, so the legacy keys read above are dropped the next time
        /// the file is saved.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("BackgroundColor",   BackgroundColor);
            writer.WriteObject("BorderColor",       BorderColor);
            writer.WriteDouble("BackgroundOpacity", BackgroundOpacity);
            writer.WriteObject("ButtonTemplate",    ButtonTemplate);
        }
        #endregion
    }
}
