/*
 * Describes how a key-ingredient summary panel looks (background, border, and text font and
 * colour) and stores that look in two forms: a positional binary stream and named XML elements.
 * Each form has a Read/Write pair that first hands off to the PanelControl base and then handles
 * this class's five values in one fixed order. The binary pair must read in exactly the order it
 * writes, because nothing in the stream names the values. The XML pair passes the same static
 * defaults to the reader and the writer, so both sides agree on the value used when an element is
 * absent.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class KeyIngredientSummaryControl : PanelControl, UIControls.IHasFont
    {
        #region Fields

        // Background
        private static readonly ColorInfo _defaultBackgroundColor = new ColorInfo(100, 100, 100);

        // Border
        private static readonly double _defaultBorderThickness = 0; 
        private static readonly ColorInfo _defaultBorderColor = new ColorInfo(0, 0, 0); 

        // Text
        private static readonly FontInfo _defaultFont = new FontInfo("Verdana", 12, false, false, false, false);
        private static readonly ColorInfo _defaultTextColor = new ColorInfo(255, 255, 255);
        
        #endregion

        #region Properties

        /// <summary>
        /// Each attribute string matches the name of one static default field above, so renaming
        /// those fields means updating these strings too.
        /// </summary>
        [XmlSerializeDefault("_defaultBackgroundColor")]
        public ColorInfo BackgroundColor { get; set; }
        [XmlSerializeDefault("_defaultBorderColor")]
        public ColorInfo BorderColor { get; set; }
        [XmlSerializeDefault("_defaultBorderThickness")]
        public double BorderThickness { get; set; }
        [XmlSerializeDefault("_defaultFont")]
        public FontInfo Font { get; set; }
        [XmlSerializeDefault("_defaultTextColor")]
        public ColorInfo TextColor { get; set; }

        #endregion

        #region Constructors

        public KeyIngredientSummaryControl()
            : base(PanelControlType.KeyIngredientSummary)
        {
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            // Base state comes first in the stream and the derived values follow it, so Read and
            // Write must keep the base call at the top.
            base.Read(reader);

            // Background
            BackgroundColor = reader.ReadObject<ColorInfo>();

            // Border            
            BorderColor = reader.ReadObject<ColorInfo>();
            // Thickness is the only non-object value here; it sits between the two colour objects
            // in the stream and must stay there in Write as well.
            BorderThickness = reader.ReadDouble();

            // Text
            Font = reader.ReadObject<FontInfo>();
            TextColor = reader.ReadObject<ColorInfo>();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Background
            writer.WriteObject(BackgroundColor);

            // Border
            writer.WriteObject(BorderColor);
            writer.WriteDouble(BorderThickness);

            // Text
            writer.WriteObject(Font);
            writer.WriteObject(TextColor);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Background
            BackgroundColor = reader.ReadObject("BackgroundColor", _defaultBackgroundColor);
            
            // Border
            BorderColor = reader.ReadObject("BorderColor", _defaultBorderColor);
            BorderThickness = reader.ReadDouble("BorderThickness", _defaultBorderThickness);
            
            // Text
            Font = reader.ReadObject("Font", _defaultFont);
            TextColor = reader.ReadObject("TextColor", _defaultTextColor);            
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // Background
            writer.WriteObject("BackgroundColor", BackgroundColor, _defaultBackgroundColor);

            // Border
            writer.WriteObject("BorderColor", BorderColor, _defaultBorderColor);
            writer.WriteDouble("BorderThickness", BorderThickness, _defaultBorderThickness);

            // Text
            writer.WriteObject("Font", Font, _defaultFont);
            writer.WriteObject("TextColor", TextColor, _defaultTextColor);
        }

        #endregion
    }    
}
