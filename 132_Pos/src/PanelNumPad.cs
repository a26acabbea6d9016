/*
 * Describes a numeric keypad panel control with its own border and background colors, opacity and
 * button template, persisted as binary and as XML. The constructor sets a 300 by 420 pad with a
 * corner radius of 5 and a glass-style button template. Binary Read and Write handle four values
 * in a fixed order after the base data. The XML reader loads the current keys first and then lets
 * older keys override the newer values: a top-level Opacity, and per-button colors, font and
 * style.
 */
using System;
using Syrator.Foundation;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public class PanelNumPad : PanelControl, IHasButtonTemplate
    {
        public ColorInfo              BorderColor                  { get; set; }
        public ColorInfo              BackgroundColor              { get; set; }
        public double                 BackgroundOpacity { get; set; }
        public PanelButtonTemplate    ButtonTemplate               { get; set; }

        /// <summary>
        /// This collection is kept out of both formats, and only the constructor supplies it, as an
        /// empty collection.
        /// </summary>
        [XmlSerializeIgnore]
        [Syrator.Settings.Common.TypingIgnore]
        [SerializeIgnore]
        public PanelButtons PanelButtons { get; set; }

        /// <summary>
        /// The values set here act as the XML fallbacks for any key that a file leaves out.
        /// </summary>
        public PanelNumPad() : base(PanelControlType.NumPad)
        {
            PanelButtons = new PanelButtons();
            Width = 300;
            Height = 420;
            BorderColor = new ColorInfo(0, 0, 0);
            BackgroundColor = new ColorInfo(100, 100, 100);
            ButtonTemplate = new PanelButtonTemplate
            {
                BackgroundColor = new ColorInfo(128, 128, 128),
                Font = new FontInfo("Tahoma", 11, false, false, false, false),
                SelectedColor = new ColorInfo(128, 254, 128),
                StyleType = ButtonStyleType.Glass,
                TextColor = new ColorInfo(0, 0, 0),
            };
            CornerRadius = 5;
            BackgroundOpacity = 0.75;
        }

        #region Read and Write
        /// <summary>
        /// The order must match Write: border color, background color, opacity, then template.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BorderColor                 = reader.ReadObject<ColorInfo>();
            BackgroundColor             = reader.ReadObject<ColorInfo>();
            BackgroundOpacity = reader.ReadDouble();
            ButtonTemplate              = reader.ReadObject<PanelButtonTemplate>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(BorderColor);
            writer.WriteObject(BackgroundColor);
            writer.WriteDouble(BackgroundOpacity);
            writer.WriteObject(ButtonTemplate);
        }

        /// <summary>
        /// Missing keys keep the constructor's defaults because each read passes the current value
        /// as its fallback.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BorderColor                 = reader.ReadObject("BorderColor",   BorderColor);
            BackgroundColor             = reader.ReadObject("BackgroundColor",     BackgroundColor);
            BackgroundOpacity = reader.ReadDouble("BackgroundOpacity", BackgroundOpacity);
            ButtonTemplate              = reader.ReadObject<PanelButtonTemplate>("ButtonTemplate",  ButtonTemplate);

#pragma warning disable 612
            // A legacy opacity of 0 can't be told apart from a missing key, so it leaves
            // BackgroundOpacity as read. For example, an Opacity of 0.5 replaces 0.75, while an
            // Opacity of 0 replaces nothing.
            var oldOpacity = reader.ReadDouble("Opacity", 0);
            if (oldOpacity != 0)
            {
                BackgroundOpacity = oldOpacity;
            }

            // Each legacy button key writes into the template loaded just above, so it wins over
            // the template's own value, and a null result means the key was absent.
            var oldDefaultButtonTextColor     = reader.ReadObject<ColorInfo>("ButtonTextColor", null);
            if (oldDefaultButtonTextColor != null)
            {
                ButtonTemplate.TextColor = oldDefaultButtonTextColor;
            }

            var oldDefaultButtonSelectedColor     = reader.ReadObject<ColorInfo>("ButtonSelectedColor", null);
            if (oldDefaultButtonSelectedColor != null)
            {
                ButtonTemplate.SelectedColor = oldDefaultButtonSelectedColor;
            }

            var oldDefaultButtonColor     = reader.ReadObject<ColorInfo>("ButtonBackgroundColor", null);
            if (oldDefaultButtonColor != null)
            {
                ButtonTemplate.BackgroundColor = oldDefaultButtonColor;
            }

            var oldDefaultButtonFont     = reader.ReadObject<FontInfo>("ButtonFont", null);
            if (oldDefaultButtonFont != null)
            {
                ButtonTemplate.Font = oldDefaultButtonFont;
            }

            // The string probe detects the key; the enum parse falls back to Syrator.
            var oldDefaultButtonStyleType     = reader.ReadString("ButtonStyleType", null);
            if (oldDefaultButtonStyleType != null)
            {
                ButtonTemplate.StyleType = reader.ReadEnum("ButtonStyleType", ButtonTemplate.StyleType);
            }
#pragma warning restore 612
        }

        /// <summary>
        /// Only the newer keys are written, so a file that was read with legacy keys is saved
        /// without them.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteObject("BackgroundColor",   BackgroundColor);
            writer.WriteDouble("BackgroundOpacity", BackgroundOpacity);
            writer.WriteObject("ButtonTemplate",    ButtonTemplate);
        }
        #endregion
    }
}
