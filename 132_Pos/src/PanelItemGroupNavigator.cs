/*
 * Describes a button-navigator panel control for an item group that adds a button margin, an
 * orientation and a group id to what the base navigator holds, and persists them both as a binary
 * stream and as XML. Each Read and Write calls the base first and then handles its own three
 * values, so this class's data always sits after the base's data in both formats.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PanelItemGroupNavigator : PanelButtonNavigator
    {
        public double ButtonMargin { get; set; }
        public ControlOrientation Orientation { get; set; }
        
        public int ItemGroupId { get; set; }
  
        /// <summary>
        /// Defaults give a margin of 10, a template with a default font, an empty button collection
        /// and 0.25 background opacity, while Orientation and ItemGroupId start at zero.
        /// </summary>
        public PanelItemGroupNavigator() : base(PanelControlType.ItemGroupNavigator)
        {
            ButtonMargin                = 10;
            ButtonTemplate              = new PanelButtonTemplate { Font = new FontInfo() };
            PanelButtons                = new PanelButtons();
            BackgroundOpacity = 0.25;
        }

        #region Read and Write
        /// <summary>
        /// Values are read in the same order Write emits them, so any new field must take the same
        /// slot in both methods.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            ButtonMargin = reader.ReadDouble();
            Orientation = (ControlOrientation)reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDouble(ButtonMargin);
            writer.WriteInt32((Int32)Orientation);
            writer.WriteInt32(ItemGroupId);
        }

        /// <summary>
        /// Each key falls back to the current value, so a key missing from the file keeps the
        /// constructor's value.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            ButtonMargin = reader.ReadDouble("ButtonMargin", ButtonMargin);
            Orientation = reader.ReadEnum("Orientation", Orientation);
            ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDouble("ButtonMargin", ButtonMargin);
            writer.WriteEnum  ("Orientation", Orientation);
            writer.WriteInt32("ItemGroupId", ItemGroupId);
        }
        #endregion 
    }
}
