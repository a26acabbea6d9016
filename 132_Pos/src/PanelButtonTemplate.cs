/*
 * Holds the look of one panel button (colours, font, size, shadow and style) and is shared by
 * controls through their ButtonTemplate property. Both serializer interfaces are implemented
 * explicitly, so Read and Write are reachable only through ISerialize or IXmlSerialize. The binary
 * pair handles the fields alphabetically by property name and must read them back in that same
 * order. The XML pair treats 0 and false as the defaults for size and shadow, matching the
 * attributes on those properties.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class PanelButtonTemplate : ISerialize, IXmlSerialize
    {
        #region Constructor

        public PanelButtonTemplate()
        {            
        }

        #endregion

        #region Properties

        public ColorInfo BackgroundColor { get; set; }
        public FontInfo Font { get; set; }
        /// <summary>
        /// These attribute defaults agree with the 0 and false literals that XML Read and Write use
        /// below.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short Height { get; set; }
        public ColorInfo SelectedColor { get; set; }
        [XmlSerializeDefault("false")]
        public bool ShadowEnabled { get; set; }
        public ButtonStyleType StyleType { get; set; }
        public ColorInfo TextColor { get; set; }
        [XmlSerializeDefault("0")]
        public short Width { get; set; }

        #endregion

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            BackgroundColor = reader.ReadObject<ColorInfo>();
            Font = reader.ReadObject<FontInfo>();
            Height = reader.ReadInt16();
            SelectedColor = reader.ReadObject<ColorInfo>();
            ShadowEnabled = reader.ReadBoolean();
            // The style enum travels as a 16-bit integer and is cast straight back, so a stored
            // number with no named member is kept as that number.
            StyleType = (ButtonStyleType)reader.ReadInt16();
            TextColor = reader.ReadObject<ColorInfo>();
            Width = reader.ReadInt16();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(Font);
            writer.WriteInt16(Height);
            writer.WriteObject(SelectedColor);
            writer.WriteBoolean(ShadowEnabled);
            writer.WriteInt16((short)StyleType);
            writer.WriteObject(TextColor);
            writer.WriteInt16(Width);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            Font = reader.ReadObject("Font", Font);
            // Height, Width and ShadowEnabled fall back to fixed values, not to their current
            // ones, so an absent element resets a reused instance; the other fields keep what they
            // had.
            Height = reader.ReadInt16("Height", 0);
            SelectedColor = reader.ReadObject("SelectedColor", SelectedColor);
            ShadowEnabled = reader.ReadBoolean("ShadowEnabled", false);
            // In XML the style goes through the enum helpers, not through the short cast used by
            // the binary form.
            StyleType = reader.ReadEnum("StyleType", StyleType);
            TextColor = reader.ReadObject("TextColor", TextColor);
            Width = reader.ReadInt16("Width", 0);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("Font", Font);
            writer.WriteInt16("Height", Height, 0);
            writer.WriteObject("SelectedColor", SelectedColor);
            writer.WriteBoolean("ShadowEnabled", ShadowEnabled, false);
            writer.WriteEnum("StyleType", StyleType);
            writer.WriteObject("TextColor", TextColor);
            writer.WriteInt16("Width", Width, 0);            
        }

        #endregion
    }    
}
