/*
 * Describes a tender panel control: a strip of buttons with border and background colors, an
 * opacity and a button template, persisted as binary and as XML. The constructor sets a 500 by 65
 * panel holding a template for 100 by 50 glass-style buttons. Binary Read and Write handle four
 * values in a fixed order after the base data. The XML reader loads the current keys and then
 * applies two layers of older keys to the template and the opacity. Each older key is applied only
 * when present, so the later reads override the earlier ones.
 */
using System;
using Syrator.Foundation;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public class TenderControl : PanelControl, IHasButtonTemplate
    {
        public ColorInfo BorderColor { get; set; }
        public ColorInfo BackgroundColor { get; set; }

        /// <summary>
        /// The XML default is 0 while the constructor sets 0.75, and the XML reader also falls back
        /// to 0. A file without the key therefore loads with 0, not 0.75.
        /// </summary>
        [XmlSerializeDefault("0")]
        public double BackgroundOpacity { get; set; }

        public PanelButtonTemplate ButtonTemplate { get; set; }

        /// <summary>
        /// This collection is kept out of both formats, and only the constructor supplies it, as an
        /// empty collection.
        /// </summary>
        [XmlSerializeIgnore]
        [Syrator.Settings.Common.TypingIgnore]
        [SerializeIgnore]
        public PanelButtons PanelButtons { get; set; }

        public TenderControl() : base(PanelControlType.Tenders)
        {
            PanelButtons = new PanelButtons();
            Width = 500;
            Height = 65;
            BorderColor = new ColorInfo(0, 0, 0);
            BackgroundColor = new ColorInfo(100, 100, 100);
            BackgroundOpacity = 0.75;
            ButtonTemplate = new PanelButtonTemplate
            {
                BackgroundColor = new ColorInfo(128, 128, 128),
                Font = new FontInfo("Tahoma", 11, false, false, false, false),
                Height = 50,
                SelectedColor = new ColorInfo(255, 0, 0),
                StyleType = ButtonStyleType.Glass,
                TextColor = new ColorInfo(0, 0, 0),
                Width = 100
            };
            CornerRadius = 5;
        }

        #region Read and Write

        /// <summary>
        /// The order must match Write: the two colors, then the opacity, then the template.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BorderColor = reader.ReadObject<ColorInfo>();
            BackgroundColor = reader.ReadObject<ColorInfo>();
            BackgroundOpacity = reader.ReadDouble();
            ButtonTemplate = reader.ReadObject<PanelButtonTemplate>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(BorderColor);
            writer.WriteObject(BackgroundColor);
            writer.WriteDouble(BackgroundOpacity);
            writer.WriteObject(ButtonTemplate);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BorderColor = reader.ReadObject("BorderColor", BorderColor);
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            BackgroundOpacity = reader.ReadDouble("BackgroundOpacity", 0);
            ButtonTemplate = reader.ReadObject<PanelButtonTemplate>("ButtonTemplate", ButtonTemplate);
            // Width and height are stored as doubles and truncated to short, so 120.7, for
            // example, becomes 120. Zero marks absence and leaves the template's value in place.
            var width = reader.ReadDouble("ButtonWidth", 0);
            if (width != 0)
            {
                ButtonTemplate.Width = (short)width;
            }
            var height = reader.ReadDouble("ButtonHeight", 0);
            if (height != 0)
            {
                ButtonTemplate.Height = (short)height;
            }
            // SelectedColor is applied before the legacy ButtonSelectedColor below, so if both
            // keys are present, the latter wins.
            var selectedColor = reader.ReadObject<ColorInfo>("SelectedColor", null);
            if (selectedColor != null)
            {
                ButtonTemplate.SelectedColor = selectedColor;
            }


#pragma warning disable 612
            // A nonzero legacy Opacity overrides the BackgroundOpacity read above. For example, an
            // Opacity of 0.5 gives 0.5 whatever BackgroundOpacity held.
            var oldOpacity = reader.ReadDouble("Opacity", 0);
            if (oldOpacity != 0)
            {
                BackgroundOpacity = oldOpacity;
            }

            // Each of these results is null when its key is absent, and only in that case is the
            // key skipped.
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
        /// Only the newer keys are written, so all the legacy button keys are dropped on the next
        /// save.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteDouble("BackgroundOpacity", BackgroundOpacity, 0);
            writer.WriteObject("ButtonTemplate", ButtonTemplate);
        }
        #endregion
    }
}
