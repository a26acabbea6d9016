using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A register screen: its size, colours and the panels laid out on it.
    /// </summary>
    [Serializable]
    public class Screen : SettingsObjectBase
    {
        public ColorInfo BackgroundColor { get; set; }

        public ColorInfo DefaultPanelColor { get; set; }

        [XmlSerializeDefault("0")]
        public int Height { get; set; }

        [XmlSerializeDefault("0")]
        public int Width { get; set; }

        public IdList PanelIds { get; set; }

        /// <summary>
        /// The panels PanelIds name, linked by LocationSettings.ProcessAssociations; not stored.
        /// </summary>
        [XmlSerializeIgnore]
        public Panels Panels { get; } = new Panels();

        /// <summary>
        /// The screen's background picture, drawn behind its panels; the stored screen data holds
        /// none, so it stays null unless a caller sets it.
        /// </summary>
        [XmlSerializeIgnore]
        public BitmapInfo BackgroundImage { get; set; }

        public Screen()
        {
            BackgroundColor = new ColorInfo();
            DefaultPanelColor = new ColorInfo();
            PanelIds = new IdList();
        }

        public void AddPanel(Panel panel)
        {
            Panels.Add(panel.Id, panel);
        }

        /// <summary>
        /// The panel of that id among the screen's panels; null when the screen holds none.
        /// </summary>
        public Panel GetPanelByUid(int panelId)
        {
            Panel panel;
            return Panels.TryGetValue(panelId, out panel) ? panel : null;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            BackgroundColor = reader.ReadObjectNull<ColorInfo>();
            DefaultPanelColor = reader.ReadObjectNull<ColorInfo>();
            Height = reader.ReadInt32();
            Width = reader.ReadInt32();
            PanelIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(BackgroundColor);
            writer.WriteObjectNull(DefaultPanelColor);
            writer.WriteInt32(Height);
            writer.WriteInt32(Width);
            writer.WriteObject(PanelIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            DefaultPanelColor = reader.ReadObject("DefaultPanelColor", DefaultPanelColor);
            Height = reader.ReadInt32("Height", Height);
            Width = reader.ReadInt32("Width", Width);
            PanelIds = reader.ReadInt32List<IdList>("PanelIds", "Id", PanelIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("DefaultPanelColor", DefaultPanelColor);
            writer.WriteInt32("Height", Height);
            writer.WriteInt32("Width", Width);
            writer.WriteInt32List("PanelIds", "Id", PanelIds);
        }
    }
}
