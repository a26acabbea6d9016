/*
 * Describes an image on a panel: an optional image id and a stretch mode, with no color, border or
 * font options passed to the base. Read and Write stream both values after the base fields, in
 * matching order.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region ImageControl Class

    /// <summary>
    /// An image control.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/ImageControl.cs"/>
    [DataContract]
    public class ImageControl : PanelControl
    {
        private int? _imageId;
        private ImageStretch _imageStretch;

        /// <inheritdoc />
        public ImageControl() : base(PanelControlType.ImageControl, PanelControlOptions.None)
        {
        }

        /// <summary>
        /// Gets or sets imageId.
        /// </summary>
        [DataMember]
        public int? ImageId
        {
            get => _imageId;
            set => SetProperty(ref _imageId, value);
        }

        /// <summary>
        /// Gets or sets the image stretch.
        /// </summary>
        [DataMember]
        public ImageStretch ImageStretch
        {
            get => _imageStretch;
            set => SetProperty(ref _imageStretch, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The nullable form keeps a missing image distinct from id 0 when it is read back.
            _imageId = reader.ReadInt32Null();
            _imageStretch = (ImageStretch)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32Null(_imageId);
            // The cast keeps only the low eight bits, so only ImageStretch values 0 to 255 survive
            // a round trip; Read reads one byte back.
            writer.WriteByte((byte)_imageStretch);
        }
    }

    #endregion
}
