using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// External Kitchen options.
    /// </summary>
    [Serializable]
    public class ExternalKitchenOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// External kitchen type.
        /// </summary>
        [XmlSerializeDefault("ExternalKitchenType.None")]
        public ExternalKitchenType ExternalKitchenType { get; set; }

        /// <summary>
        /// External kitchen IP address.
        /// </summary>
        [SerializeNull]
        public string IPAddress { get; set; }

        /// <summary>
        /// External kitchen IP port number.
        /// </summary>
        [XmlSerializeDefault("null")]
        public int? IPPort { get; set; }

        /// <summary>
        /// All four fields have XML defaults that match the fallbacks in Read and the defaults in
        /// Write.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool OnTheFlyEnabled { get; set; }

        #region Base Implementation


        /// <summary>
        /// Deserializes the external kitchen options
        /// </summary>
        /// <param name="reader"></param>
        void ISerialize.Read(IReader reader)
        {
            // The enum is stored as a four-byte integer. Renumbering ExternalKitchenType members
            // changes what existing binary data means.
            this.ExternalKitchenType = (ExternalKitchenType)reader.ReadInt32();
            this.IPAddress = reader.ReadStringNull();
            // A nullable port keeps "not set" apart from port 0.
            this.IPPort = reader.ReadInt32Null();
            this.OnTheFlyEnabled = reader.ReadBoolean();
        }

        /// <summary>
        /// Serializes the external kitchen options
        /// </summary>
        /// <param name="writer"></param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)this.ExternalKitchenType);
            writer.WriteStringNull(this.IPAddress);
            writer.WriteInt32Null(this.IPPort);
            writer.WriteBoolean(this.OnTheFlyEnabled);
        }

        /// <summary>
        /// Deserializes the external kitchen options
        /// </summary>
        /// <param name="reader"></param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.ExternalKitchenType = reader.ReadEnum<ExternalKitchenType>("ExternalKitchenType", ExternalKitchenType.None);
            this.IPAddress = reader.ReadString("IPAddress", this.IPAddress);
            // A missing element gives null here, not the previous value.
            this.IPPort = reader.ReadInt32Null("IPPort", null);
            this.OnTheFlyEnabled = reader.ReadBoolean("OnTheFlyEnabled", false);
        }

        /// <summary>
        /// Serializes the external kitchen options
        /// </summary>
        /// <param name="writer"></param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("ExternalKitchenType", this.ExternalKitchenType, ExternalKitchenType.None);
            writer.WriteString("IPAddress", this.IPAddress);
            writer.WriteInt32Null("IPPort", this.IPPort, null);
            writer.WriteBoolean("OnTheFlyEnabled", this.OnTheFlyEnabled, false);
        }
        #endregion
    }
}
