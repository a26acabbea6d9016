/*
 * Describes a text label on a panel: its text, horizontal and vertical alignment, background type
 * and border thickness, with background, border, font and text color options requested from the
 * base. Setters store each value and then report the old and new values to SetPropertyBehavior
 * when one is attached. Write streams the five values after the base fields, and Read restores
 * them in the same order, assigning fields directly so that loading raises no notifications.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region LabelControl Class

    /// <summary>
    /// A label control.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/LabelControl.cs"/>
    [DataContract]
    public class LabelControl : PanelControl
    {
        private BackgroundType _backgroundType;
        private double _borderThickness;
        private HorizontalAlignment _horizontalTextAlignment;
        /// <summary>
        /// Text may be null, and it is written and read with the null-aware string calls.
        /// </summary>
        [SerializeNull]
        private string _text;
        private VerticalAlignment _verticalTextAlignment;

        /// <inheritdoc />
        public LabelControl() : base(
            PanelControlType.LabelControl,
            PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor | PanelControlOptions.HasFont |
            PanelControlOptions.HasTextColor)
        {
        }

        /// <summary>
        /// Gets or sets the background type.
        /// </summary>
        [DataMember]
        public BackgroundType BackgroundType
        {
            get => _backgroundType;
            set => SetProperty(ref _backgroundType, value);
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        [DataMember]
        public double BorderThickness
        {
            get => _borderThickness;
            set => SetProperty(ref _borderThickness, value);
        }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment
        {
            get => _horizontalTextAlignment;
            set => SetProperty(ref _horizontalTextAlignment, value);
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember]
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment
        {
            get => _verticalTextAlignment;
            set => SetProperty(ref _verticalTextAlignment, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _backgroundType = (BackgroundType)reader.ReadByte();
            _borderThickness = reader.ReadDouble();
            // Horizontal alignment is stored as a four-byte int while vertical alignment uses one
            // byte; Read and Write must keep these widths matched, or every later value in the
            // stream is read from the wrong offset.
            _horizontalTextAlignment = (HorizontalAlignment)reader.ReadInt32();
            _text = reader.ReadStringNull();
            _verticalTextAlignment = (VerticalAlignment)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)_backgroundType);
            writer.WriteDouble(_borderThickness);
            writer.WriteInt32((int)_horizontalTextAlignment);
            writer.WriteStringNull(_text);
            // New fields must be appended after this one in both Write and Read, keeping the two
            // orders identical.
            writer.WriteByte((byte)_verticalTextAlignment);
        }
    }
    #endregion
}
