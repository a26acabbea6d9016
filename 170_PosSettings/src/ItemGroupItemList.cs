/*
 * Describes a panel control tied to one item group id, laid out along an orientation with a margin
 * between buttons, and asking the base for background, border and button-template options. Its
 * three values go through change-notifying setters, are streamed by Write and are read back by
 * Read in the same order after the base fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region ItemGroupItemList Class

    /// <summary>
    /// An item group item list control.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/ItemGroupItemList.cs"/>
    [DataContract]
    public class ItemGroupItemList : PanelControl
    {
        private double _buttonMargin;
        /// <summary>
        /// Unlike the nullable ids on other controls, this id is a plain int, so it always holds a
        /// value and defaults to 0.
        /// </summary>
        private int _itemGroupId;
        private ControlOrientation _orientation;

        /// <inheritdoc />
        public ItemGroupItemList() : base(
            PanelControlType.ItemGroupItemList,
            PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor |
            PanelControlOptions.HasButtonTemplate)
        {
        }

        /// <summary>
        /// Gets or sets the button margin.
        /// </summary>
        [DataMember]
        public double ButtonMargin
        {
            get => _buttonMargin;
            set => SetProperty(ref _buttonMargin, value);
        }

        /// <summary>
        /// Gets or sets the item group Id.
        /// </summary>
        [DataMember]
        public int ItemGroupId
        {
            get => _itemGroupId;
            set => SetProperty(ref _itemGroupId, value);
        }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        [DataMember]
        public ControlOrientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _buttonMargin = reader.ReadDouble();
            _itemGroupId = reader.ReadInt32();
            // Read must consume exactly what Write produced: a double, an int, then one byte; any
            // change to one side must be made to the other.
            _orientation = (ControlOrientation)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDouble(_buttonMargin);
            writer.WriteInt32(_itemGroupId);
            writer.WriteByte((byte)_orientation);
        }
    }

    #endregion
}
