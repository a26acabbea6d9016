namespace Syrator.Foundation
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    ///     Specifies Foundation message parameters.
    /// </summary>
    public class MessageSettings
    {
        /// <summary>
        ///     Gets or sets the maximum message size in bytes.
        /// </summary>
        /// <value>
        ///     The maximum size of the message.
        /// </value>
        [DefaultValue(Defines.DefaultMaximumMessageSize)]
        [XmlAttribute]
        public int MaximumMessageSize { get; set; } = Defines.DefaultMaximumMessageSize;

        /// <summary>
        ///     Gets or sets the maximum number of bytes for a serialized array.
        /// </summary>
        [DefaultValue(Defines.DefaultMaximumSerializedArraySize)]
        [XmlAttribute]
        public int MaximumSerializedArraySize { get; set; } = Defines.DefaultMaximumSerializedArraySize;

        /// <summary>
        ///     Gets or sets the maximum number of characters for a serialized string.
        /// </summary>
        [DefaultValue(Defines.DefaultMaximumSerializedStringLength)]
        [XmlAttribute]
        public int MaximumSerializedStringLength { get; set; } = Defines.DefaultMaximumSerializedStringLength;

        /// <summary>
        ///     Applies the message settings to the foundation.
        /// </summary>
        public void SetConfiguration()
        {
            Messenger.MaximumMessageSize = MaximumMessageSize;
            BinaryReader.MaximumArrayLength = MaximumSerializedArraySize;
            BinaryReader.MaximumStringLength = MaximumSerializedStringLength;
            BinaryWriter.MaximumArrayLength = MaximumSerializedArraySize;
            BinaryWriter.MaximumStringLength = MaximumSerializedStringLength;
        }
    }
}
