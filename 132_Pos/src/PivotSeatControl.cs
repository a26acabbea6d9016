/*
 * Configures a panel control laid out as buttons with an orientation, panel colours, an opacity
 * and a PanelButtonTemplate. The constructor sets working defaults, including a template with a
 * fresh font and a run-time PanelButtons collection that no serializer stores. The binary and XML
 * pairs run the base first and then five values in a fixed order. XML reading also folds older
 * flat button keys into the template; since Write never emits those keys, a load followed by a
 * save converts an old file to the template form.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public class PivotSeatControl : PanelControl, IHasButtonTemplate
    {
        public ColorInfo BackgroundColor { get; set; }
        public ColorInfo BorderColor { get; set; }
        public double BackgroundOpacity { get; set; }
        public PanelButtonTemplate ButtonTemplate { get; set; }

        [SerializeIgnore]
        [TypingIgnore]
        [XmlSerializeIgnore]
        public PanelButtons PanelButtons { get; set; }

        public ControlOrientation Orientation { get; set; }

        public PivotSeatControl()
            : base(PanelControlType.PivotSeat)
        {
            // The template and its Font exist from the start, so the legacy block in XML Read can
            // assign into ButtonTemplate, and a new control has a font before any Read.
            ButtonTemplate = new PanelButtonTemplate
            {
                Font = new FontInfo()
            };
            PanelButtons = new PanelButtons();
            // XML Read falls back to the current opacity, so on a new instance a file without
            // BackgroundOpacity keeps this 0.75.
            BackgroundOpacity = 0.75D;
        }

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            BackgroundColor = reader.ReadObject<ColorInfo>();
            BorderColor = reader.ReadObject<ColorInfo>();
            BackgroundOpacity = reader.ReadDouble();
            ButtonTemplate = reader.ReadObject<PanelButtonTemplate>();
            // Orientation follows the template as an Int32, mirroring the order used by Write.
            Orientation = (ControlOrientation)reader.ReadInt32();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(BorderColor);
            writer.WriteDouble(BackgroundOpacity);
            writer.WriteObject(ButtonTemplate);
            writer.WriteInt32((int)Orientation);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            BorderColor = reader.ReadObject("BorderColor", BorderColor);
            BackgroundOpacity = reader.ReadDouble("BackgroundOpacity", BackgroundOpacity);
            ButtonTemplate = reader.ReadObject("ButtonTemplate", ButtonTemplate);
            Orientation = reader.ReadEnum("Orientation", Orientation);

            // Legacy support
            ColorInfo legacyButtonTextColor = reader.ReadObject<ColorInfo>("ButtonTextColor", null);
            if (legacyButtonTextColor != null)
            {
                ButtonTemplate.TextColor = legacyButtonTextColor;
            }
            ColorInfo legacyButtonSelectedColor = reader.ReadObject<ColorInfo>("ButtonSelectedColor", null);
            if (legacyButtonSelectedColor != null)
            {
                ButtonTemplate.SelectedColor = legacyButtonSelectedColor;
            }
            FontInfo legacyButtonFont = reader.ReadObject<FontInfo>("ButtonFont", null);
            if (legacyButtonFont != null)
            {
                ButtonTemplate.Font = legacyButtonFont;
            }
            ColorInfo legacyButtonBackgroundColor = reader.ReadObject<ColorInfo>("ButtonBackgroundColor", null);
            if (legacyButtonBackgroundColor != null)
            {
                ButtonTemplate.BackgroundColor = legacyButtonBackgroundColor;
            }
            // The string read only tests whether the element exists, because the enum read always
            // returns a value; the enum read then parses that same element into the template.
            string legacyButtonStyleType = reader.ReadString("ButtonStyleType", null);
            if (legacyButtonStyleType != null)
            {
                ButtonTemplate.StyleType = reader.ReadEnum("ButtonStyleType", ButtonTemplate.StyleType);
            }
            // Here 0 stands for absent, so a legacy width or height of 0 is not applied and the
            // template keeps its own value.
            short legacyButtonWidth = reader.ReadInt16("ButtonWidth", 0);
            if (legacyButtonWidth != 0)
            {
                ButtonTemplate.Width = legacyButtonWidth;
            }
            short legacyButtonHeight = reader.ReadInt16("ButtonHeight", 0);
            if (legacyButtonHeight != 0)
            {
                ButtonTemplate.Height = legacyButtonHeight;
            }
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteDouble("BackgroundOpacity", BackgroundOpacity);
            writer.WriteObject("ButtonTemplate", ButtonTemplate);
            writer.WriteEnum("Orientation", Orientation);
        }

        #endregion
    }
}
