using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// LanePreview
    /// </summary>
    [Serializable]
    public class LanePreview : PanelControl, Pos.UIControls.IHasFont {

        /// <summary>
        /// Gets or sets the color
        /// </summary>
        public ColorInfo BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font
        /// </summary>
        public FontInfo Font { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LanePreview()
            : base(PanelControlType.LanePreview) {
            // Font starts as a new object but BackgroundColor starts null, so the writers must
            // accept a null color.
            Font = new FontInfo();
        }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // The base panel fields come first, then background color and font; this order must
            // match Write.
            base.Read(reader);
            BackgroundColor = reader.ReadObject<ColorInfo>();
            Font = reader.ReadObject<FontInfo>();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(Font);
        }

        /// <summary>
        /// Initialize the properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            // The current values are the fallbacks, so a missing element keeps the constructed
            // font and a null color.
            BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", BackgroundColor);
            Font = reader.ReadObject<FontInfo>("Font", Font);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("Font", Font);
        }
    }
}
