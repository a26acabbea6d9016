/*
 * Serves as the base for panel controls that show a set of buttons, holding panel colours, opacity
 * and a shared button template. Subclasses pass their control type to the base constructor. The
 * serialization overrides run the base first and then these four values in one fixed order.
 * PanelButtons is excluded from every serializer by its attributes and is never set here, so it
 * has to be supplied at run time.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.UIControls;

namespace Pos
{
    [Serializable]
    public abstract class PanelButtonNavigator : PanelControl, IHasButtonTemplate
    {      
        #region Properties

        public ColorInfo BackgroundColor { get; set; }
        public double BackgroundOpacity { get; set; }
        public ColorInfo BorderColor { get; set; }
        public PanelButtonTemplate ButtonTemplate { get; set; }

        [SerializeIgnore]
        [TypingIgnore]
        [XmlSerializeIgnore]
        public PanelButtons PanelButtons { get; set; }

        #endregion

        #region Constructors

        protected PanelButtonNavigator(PanelControlType type)
            : base(type)
        {
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Binary order is background colour, opacity, border colour, then template; Write
            // emits the same sequence, so the two must change together.
            BackgroundColor = reader.ReadObject<ColorInfo>();
            BackgroundOpacity = reader.ReadDouble();
            BorderColor = reader.ReadObject<ColorInfo>();
            ButtonTemplate = reader.ReadObject<PanelButtonTemplate>();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(BackgroundColor);
            writer.WriteDouble(BackgroundOpacity);
            writer.WriteObject(BorderColor);
            writer.WriteObject(ButtonTemplate);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The current property value is the fallback, so an absent element leaves whatever the
            // subclass constructor set.
            BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", BackgroundColor);
            BackgroundOpacity = reader.ReadDouble("BackgroundOpacity", BackgroundOpacity);
            BorderColor = reader.ReadObject<ColorInfo>("BorderColor", BorderColor);
            ButtonTemplate = reader.ReadObject<PanelButtonTemplate>("ButtonTemplate", ButtonTemplate);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);            
            // No default value is passed to the writer here, so every element is written each
            // time.
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteDouble("BackgroundOpacity", BackgroundOpacity);
            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteObject("ButtonTemplate", ButtonTemplate);
        }

        #endregion
    }    
}
