using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// GLExportOtherAccount
    /// </summary>
    [Serializable]
    public class GLExportOtherAccount : GLExportAccount {

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        public GLExportOtherAccountType Type { get; set; }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // The base account fields come first; Type is a single trailing byte, so its enum
            // values must fit in 0 to 255.
            base.Read(reader);
            Type = (GLExportOtherAccountType)reader.ReadByte();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteByte((byte)Type);
        }

        /// <summary>
        /// Initialize the properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            // Passing the current Type as the fallback keeps whatever value the object already has
            // when the element is missing.
            Type = reader.ReadEnum<GLExportOtherAccountType>("Type", Type);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            // No default is passed, so the type is written whether or not it equals the default.
            writer.WriteEnum("Type", Type);
        }
    }
}
