/*
 * Describes a clock placed on a panel with two enum settings on top of the common panel-control
 * data. Values are stored through change-notifying setters, saved to a binary stream by Write and
 * loaded back by Read.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region Clock Class

    /// <summary>
    /// Represents a clock.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/Clock.cs"/>
    [DataContract]
    public class Clock : PanelControl
    {
        private BorderType _borderType;
        private ClockType _clockType;

        /// <inheritdoc />
        public Clock() : base(
            PanelControlType.Clock,
            PanelControlOptions.HasBackgroundColor |
            PanelControlOptions.HasBorderColor |
            PanelControlOptions.HasFont |
            PanelControlOptions.HasTextColor)
        {
        }

        /// <summary>
        /// Gets or sets border type.
        /// </summary>
        [DataMember]
        public BorderType BorderType
        {
            get => _borderType;
            set => SetProperty(ref _borderType, value);
        }

        /// <summary>
        /// Gets or sets clock type.
        /// </summary>
        [DataMember]
        public ClockType ClockType
        {
            get => _clockType;
            set => SetProperty(ref _clockType, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, so Read must call the base before its own
            // fields, in the same order that Write uses.
            base.Read(reader);
            // Assigns the field directly rather than through the property, so loading raises no
            // SetPropertyBehavior notification.
            _borderType = (BorderType)reader.ReadByte();
            _clockType = (ClockType)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)_borderType);
            writer.WriteByte((byte)_clockType);
        }
    }

    #endregion
}
