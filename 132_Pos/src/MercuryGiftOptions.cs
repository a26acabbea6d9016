using System;

namespace Pos
{
    /// <summary> Gift processor options for Mercury. </summary>
    [Serializable()]
    public class MercuryGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary> Gets or sets the custom MerchantId used for web service authentication. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string MerchantId { get; set; }

        /// <summary> Gets or sets the custom password used for web service authentication. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Password { get; set; }

        /// <summary> Gets or sets the custom MerchantId used when eCommerce processing. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceMerchantId { get; set; }

        /// <summary> Gets or sets the custom password used when eCommerce processing. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommercePassword { get; set; }

        /// <summary> Gets or sets web service address 1 (found in certification documents). </summary>
        [Syrator.Foundation.SerializeNull()]
        public string WebServiceAddress1 { get; set; }

        /// <summary> Gets or sets web service address 2 (found in certification documents). </summary>
        [Syrator.Foundation.SerializeNull()]
        public string WebServiceAddress2 { get; set; }

        /// <summary> Gets or sets web service address 1 (found in certification documents). </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address1 { get; set; }

        /// <summary> Gets or sets web service address 2 (found in certification documents). </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address2 { get; set; }

        /// <summary> Gets or sets a value indicating whether Mercury dial backup services should be used. </summary>
        [Syrator.Foundation.XmlSerializeDefault("false")]
        public bool UseDialBackup { get; set; }

        /// <summary> Handles objects read from the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // This forwards to the protected override so the interface and the base type use a
            // single binary field list.
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The order is positional and must match Write, ending with the UseDialBackup boolean.
            this.MerchantId = reader.ReadStringNull();
            this.Password = reader.ReadStringNull();
            this.ECommerceMerchantId = reader.ReadStringNull();
            this.ECommercePassword = reader.ReadStringNull();
            this.WebServiceAddress1 = reader.ReadStringNull();
            this.WebServiceAddress2 = reader.ReadStringNull();
            this.Address1 = reader.ReadStringNull();
            this.Address2 = reader.ReadStringNull();
            // Binary data always carries this flag, so a stream written before it existed would be
            // short by this value.
            this.UseDialBackup = reader.ReadBoolean();
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteStringNull(this.MerchantId);
            writer.WriteStringNull(this.Password);
            writer.WriteStringNull(this.ECommerceMerchantId);
            writer.WriteStringNull(this.ECommercePassword);
            writer.WriteStringNull(this.WebServiceAddress1);
            writer.WriteStringNull(this.WebServiceAddress2);
            writer.WriteStringNull(this.Address1);
            writer.WriteStringNull(this.Address2);
            writer.WriteBoolean(this.UseDialBackup);
        }

        /// <summary> Handles objects read from the Xml reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.Password = reader.ReadString("Password", this.Password);
            this.ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", this.ECommerceMerchantId);
            this.ECommercePassword = reader.ReadString("ECommercePassword", this.ECommercePassword);
            this.WebServiceAddress1 = reader.ReadString("WebServiceAddress1", this.WebServiceAddress1);
            this.WebServiceAddress2 = reader.ReadString("WebServiceAddress2", this.WebServiceAddress2);
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString("Address2", this.Address2);
            // Unlike the other fields, a missing key resets the flag to false instead of keeping
            // the current value. This matches the XmlSerializeDefault("false") on the property.
            this.UseDialBackup = reader.ReadBoolean("UseDialBackup", false);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteString("Password", this.Password);
            writer.WriteString("ECommerceMerchantId", this.ECommerceMerchantId);
            writer.WriteString("ECommercePassword", this.ECommercePassword);
            writer.WriteString("WebServiceAddress1", this.WebServiceAddress1);
            writer.WriteString("WebServiceAddress2", this.WebServiceAddress2);
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
            // The third argument is the default value false. It must agree with the default used
            // by Read and by the XmlSerializeDefault attribute.
            writer.WriteBoolean("UseDialBackup", this.UseDialBackup, false);
        }
    }
}
