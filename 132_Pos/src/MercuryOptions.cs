using System;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Encapsulates Mercury specific configuration options.
    /// </summary>
    [Serializable]
    public class MercuryOptions : ProcessorOptions, ISerialize, IXmlSerialize {
        /// <summary>
        /// Retrieve or assign the merchant ID used for processing requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string MerchantId { get; set; }

        /// <summary>
        /// Retrieve or assign the password used for processing requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string Password { get; set; }

        /// <summary>
        /// Retrieve or assign the merchant ID used for processing e-commerce requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string ECommerceMerchantId { get; set; }

        /// <summary>
        /// Retrieve or assign the password used for processing e-commerce requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string ECommercePassword { get; set; }

        /// <summary>
        /// Retrieve or assign the first web service address used for processing e-commerce requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string WebServiceAddress1 { get; set; }

        /// <summary>
        /// Retrieve or assign the second (backup) web service address used for processing e-commerce requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string WebServiceAddress2 { get; set; }

        /// <summary>
        /// Retrieve or assign the address used to process payment requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string Address1 { get; set; }

        /// <summary>
        /// Retrieve or assign the backup address used to process payment requests through the Mercury payment processor.
        /// </summary>
        [SerializeNull] public string Address2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use dial backup].
        /// </summary>
        /// <value><c>true</c> if [use dial backup]; otherwise, <c>false</c>.</value>
        [XmlSerializeDefault("false")]
        public bool UseDialBackup { get; set; }

        #region ISerializable Members
        /// <summary>
        /// The explicit interface members forward to the protected overrides, so callers through
        /// ISerialize and subclasses through the base class run the same field sequence.
        /// </summary>
        void ISerialize.Read(IReader reader) { this.Read(reader); }
        void ISerialize.Write(IWriter writer) { this.Write(writer); }

        /// <summary>
        /// Fields are read in exactly the order Write emits them; the binary form carries no names,
        /// so reordering, inserting or removing a field here without the same change in Write
        /// misaligns every later value.
        /// </summary>
        protected override void Read(IReader reader) {
            this.MerchantId = reader.ReadStringNull();
            this.Password = reader.ReadStringNull();
            this.ECommerceMerchantId = reader.ReadStringNull();
            this.ECommercePassword = reader.ReadStringNull();
            this.WebServiceAddress1 = reader.ReadStringNull();
            this.WebServiceAddress2 = reader.ReadStringNull();
            this.Address1 = reader.ReadStringNull();
            this.Address2 = reader.ReadStringNull();
            // The flag is the last value in the record, so any new field must be appended after it
            // in both Read and Write.
            this.UseDialBackup = reader.ReadBoolean();
        }

        /// <summary>
        /// Unlike TsysOptions, this does not call base.Write, so no ProcessorOptions fields are
        /// stored in the binary form of this class.
        /// </summary>
        protected override void Write(IWriter writer) {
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
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Both XML entry points forward to the protected overrides, matching the binary members
        /// above.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) { this.Read(reader); }
        void IXmlSerialize.Write(IXmlWriter writer) { this.Write(writer); }

        /// <summary>
        /// Each string falls back to its current value, so an element absent from the XML leaves
        /// the property as it was rather than clearing it.
        /// </summary>
        protected override void Read(IXmlReader reader) {
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.Password = reader.ReadString("Password", this.Password);
            this.ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", this.ECommerceMerchantId);
            this.ECommercePassword = reader.ReadString("ECommercePassword", this.ECommercePassword);
            this.WebServiceAddress1 = reader.ReadString("WebServiceAddress1", this.WebServiceAddress1);
            this.WebServiceAddress2 = reader.ReadString("WebServiceAddress2", this.WebServiceAddress2);
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString("Address2", this.Address2);
            // The flag falls back to false, not its current value, so a missing element always
            // resets it; this matches the XmlSerializeDefault("false") attribute and the default
            // passed by Write.
            this.UseDialBackup = reader.ReadBoolean("UseDialBackup", false);
        }

        protected override void Write(IXmlWriter writer) {
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteString("Password", this.Password);
            writer.WriteString("ECommerceMerchantId", this.ECommerceMerchantId);
            writer.WriteString("ECommercePassword", this.ECommercePassword);
            writer.WriteString("WebServiceAddress1", this.WebServiceAddress1);
            writer.WriteString("WebServiceAddress2", this.WebServiceAddress2);
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
            // Passing false as the default lets the writer treat false as the value that need not
            // be emitted, which Read restores when the element is absent.
            writer.WriteBoolean("UseDialBackup", this.UseDialBackup, false);
        }
        #endregion
    }
}
