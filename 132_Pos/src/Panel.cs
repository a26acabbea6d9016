/*
 * Describes one screen panel, with its position and size, colors, border, title, font, type and
 * the controls it holds, and serializes it in a binary and an XML form. The binary Read/Write pair
 * stores values by position after the base fields, so both must keep the same order and widths.
 * The XML pair names each value and supplies defaults. CornerRadius is carried only in the binary
 * form and BackgroundImage in neither. The control helpers delegate to the PanelControls
 * collection, which is keyed by control id.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using Newtonsoft.Json;
using Pos.UIControls;
using System;
using System.Runtime;
using System.Security.Permissions;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class Panel : SettingsObjectBase, IHasFont
    {
        /// <summary>
        /// Used only by XML Read and Write, as the BackgroundColor fallback and default.
        /// </summary>
        private static readonly ColorInfo DefaultBackgroundColor = new ColorInfo(128, 128, 128);

        private static readonly ColorInfo DefaultBorderColor = new ColorInfo(0, 0, 0);

        private static readonly ColorInfo DefaultTitleColor = new ColorInfo(0, 0, 0);

        [XmlSerializeDefault("true")]
        public bool InheritBackgroundFromScreen { get; set; }

        /// <summary>
        /// Position and size are shorts, so each is limited to -32768..32767 and written as two
        /// bytes in binary form.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short Left { get; set; }

        [XmlSerializeDefault("0")]
        public short Top { get; set; }

        /// <summary>
        /// Width and Height carry no XML default: the writer gets none to compare with, and the
        /// reader falls back to the current value.
        /// </summary>
        public short Width { get; set; }

        public short Height { get; set; }

        [XmlSerializeDefault("DefaultBackgroundColor")]
        public ColorInfo BackgroundColor { get; set; }

        [XmlSerializeDefault("DefaultBorderColor")]
        public ColorInfo BorderColor { get; set; }

        [XmlSerializeDefault("BorderType.None")]
        public BorderType BorderType { get; set; }

        /// <summary>
        /// Excluded from XML, so a panel loaded from XML keeps whatever CornerRadius it already had
        /// (0 on a new object). The binary form still writes it as a double.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public double CornerRadius { get; set; }

        [XmlSerializeDefault("BackgroundImageDisplayMode.None")]
        public BackgroundImageDisplayMode BackgroundImageDisplayMode { get; set; }

        /// <summary>
        /// Neither Read method restores this value, so it must be set again after loading.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        [SerializeIgnore]
        public BitmapInfo BackgroundImage { get; set; }

        public FontInfo Font { get; set; }

        [SerializeNull]
        public string Title { get; set; }

        [XmlSerializeDefault("DefaultTitleColor")]
        public ColorInfo TitleColor { get; set; }

        [XmlSerializeDefault("PanelType.User")]
        public PanelType Type { get; set; }

        public PanelControls Controls { get; set; }

        /// <summary>
        /// Starts with an empty control collection, the default title and border colors, 11-point
        /// Tahoma and the User panel type.
        /// </summary>
        public Panel()
        {
            Controls = new PanelControls();
            TitleColor = DefaultTitleColor;
            BorderColor = DefaultBorderColor;
            Font = new FontInfo("Tahoma", 11);
            Type = PanelType.User;
        }

        /// <summary>
        /// Id 0 is routed to Controls.AddNew and any other Id to Controls.Add. How each one treats
        /// the id is decided inside PanelControls.
        /// </summary>
        public void AddControl(PanelControl control)
        {
            if (control.Id == 0)
            {
                Controls.AddNew(control);
            }
            else
            {
                Controls.Add(control);
            }
        }

        public bool RemoveControl(int nControl)
        {
            return Controls.Remove(nControl);
        }

        public void RemoveAllControls()
        {
            Controls.Clear();
        }

        public int GetControlCount()
        {
            return Controls.Count;
        }

        /// <summary>
        /// Despite the Uid name, this looks up the same control id that RemoveControl takes.
        /// </summary>
        public PanelControl GetControlByUid(int nControl)
        {
            return Controls.GetById(nControl);
        }

        /// <summary>
        /// Reads in the exact order and widths Write(IWriter) uses: BorderType as a signed byte,
        /// BackgroundImageDisplayMode as Int16 and Type as Int32. Changing one side alone shifts
        /// every later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            InheritBackgroundFromScreen = reader.ReadBoolean();
            Left = reader.ReadInt16();
            Top = reader.ReadInt16();
            Width = reader.ReadInt16();
            Height = reader.ReadInt16();
            BackgroundColor = reader.ReadObject<ColorInfo>();
            BorderColor = reader.ReadObject<ColorInfo>();
            BorderType = (BorderType)reader.ReadSByte();
            CornerRadius = reader.ReadDouble();
            
            BackgroundImageDisplayMode = (BackgroundImageDisplayMode)reader.ReadInt16();
            Font = reader.ReadObject<FontInfo>();
            Title = reader.ReadStringNull();
            TitleColor = reader.ReadObject<ColorInfo>();
            Type = (PanelType)reader.ReadInt32();
            // The whole Controls collection is replaced by the object read from the stream, not
            // merged into the existing one.
            Controls = reader.ReadObject<PanelControls>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(InheritBackgroundFromScreen);
            writer.WriteInt16(Left);
            writer.WriteInt16(Top);
            writer.WriteInt16(Width);
            writer.WriteInt16(Height);
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(BorderColor);
            writer.WriteSByte((sbyte)BorderType);
            writer.WriteDouble(CornerRadius);
            writer.WriteInt16((short)BackgroundImageDisplayMode);

            writer.WriteObject(Font);
            writer.WriteStringNull(Title);
            writer.WriteObject(TitleColor);
            writer.WriteInt32((int)Type);
            writer.WriteObject(Controls);
        }

        /// <summary>
        /// Elements missing from the XML fall back to the second argument. Most are fixed defaults,
        /// but Width, Height, Font, Title and Controls fall back to their current values.
        /// CornerRadius is not read here.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            InheritBackgroundFromScreen = reader.ReadBoolean("InheritBackgroundFromScreen", true);
            Left = reader.ReadInt16("Left", 0);
            Top = reader.ReadInt16("Top", 0);
            Width = reader.ReadInt16("Width", Width);
            Height = reader.ReadInt16("Height", Height);
            BackgroundColor = reader.ReadObject("BackgroundColor", DefaultBackgroundColor);
            BorderColor = reader.ReadObject("BorderColor", DefaultBorderColor);
            BorderType = reader.ReadEnum("BorderType", BorderType.None);
            BackgroundImageDisplayMode = reader.ReadEnum("BackgroundImageDisplayMode", BackgroundImageDisplayMode.None);
            Font = reader.ReadObject("Font", Font);
            Title = reader.ReadString("Title", Title);
            TitleColor = reader.ReadObject("TitleColor", DefaultTitleColor);
            Type = reader.ReadEnum("Type", PanelType.User);
            // Each Control element is turned into a PanelControl through XmlNameTypeMap and keyed
            // by its Id, with the IgnoreItemNameMismatches option. If the element is absent, the
            // current collection is kept.
            Controls = reader.ReadObjectTypedDictionary<PanelControls, int, PanelControl>("Controls",
                "Control",
                k => k.Id,
                PanelControl.XmlNameTypeMap,
                Controls,
                XmlReadListOptions.IgnoreItemNameMismatches);
        }

        /// <summary>
        /// Writes Controls with PanelControl.XmlTypeNameMap, while Read uses XmlNameTypeMap. The
        /// two maps must agree for a control to load back as the same type.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("InheritBackgroundFromScreen", InheritBackgroundFromScreen, true);
            writer.WriteInt16("Left", Left, 0);
            writer.WriteInt16("Top", Top, 0);
            writer.WriteInt16("Width", Width);
            writer.WriteInt16("Height", Height);
            writer.WriteObject("BackgroundColor", BackgroundColor, DefaultBackgroundColor);
            writer.WriteObject("BorderColor", BorderColor, DefaultBorderColor);
            writer.WriteEnum("BorderType", BorderType, BorderType.None);
            writer.WriteEnum("BackgroundImageDisplayMode", BackgroundImageDisplayMode, BackgroundImageDisplayMode.None);
            writer.WriteObject("Font", Font);
            writer.WriteString("Title", Title);
            writer.WriteObject("TitleColor", TitleColor, DefaultTitleColor);
            writer.WriteEnum("Type", Type, PanelType.User);
            writer.WriteObjectTypedDictionary("Controls", "Control", PanelControl.XmlTypeNameMap, Controls);
        }
    }
}
