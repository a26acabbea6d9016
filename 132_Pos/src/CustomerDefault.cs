/*
 * Holds one customer default as a type paired with an optional string value, and copies both to
 * and from a binary stream and an XML document.
 */
using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// CustomerDefault
    /// </summary>
    [Serializable]
    public class CustomerDefault : ISerialize, IXmlSerialize {

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        [XmlSerializeDefault("CustomerDefaultType.None")]
        public CustomerDefaultType Type { get; set; }
        
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        [SerializeNull]
        public string Value { get; set; }
        
        void ISerialize.Read(IReader reader) {
            // The type is stored as a single byte and then the nullable string, so Write must emit
            // the same two fields in the same order.
            Type = (CustomerDefaultType)reader.ReadByte();
            Value = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteByte((byte)Type);
            writer.WriteStringNull(Value);
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            // None and the current Value are passed as the fallbacks for these two elements.
            Type = reader.ReadEnum<CustomerDefaultType>("Type", CustomerDefaultType.None);
            Value = reader.ReadString("Value", Value);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            // None is passed as the default here, matching the XmlSerializeDefault attribute on
            // Type.
            writer.WriteEnum("Type", Type, CustomerDefaultType.None);
            writer.WriteString("Value", Value);
        }
    }
}
