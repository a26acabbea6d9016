/*
 * Describes a decoration drawn around a group on a panel, adding only a border thickness to the
 * panel-control data; Read and Write stream that double after the base fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region GroupDecoration Class

    /// <summary>
    /// A group decoration control.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/GroupDecoration.cs"/>
    [DataContract]
    public class GroupDecoration : PanelControl
    {
        private double _borderThickness;

        /// <inheritdoc />
        public GroupDecoration() : base(
            PanelControlType.GroupDecoration,
            PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor)
        {
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        [DataMember]
        public double BorderThickness
        {
            get => _borderThickness;
            // SetProperty stores the value first, then passes the old value, the new value and the
            // name BorderThickness to SetPropertyBehavior, if one is set.
            set => SetProperty(ref _borderThickness, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _borderThickness = reader.ReadDouble();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDouble(_borderThickness);
        }
    }

    #endregion
}
