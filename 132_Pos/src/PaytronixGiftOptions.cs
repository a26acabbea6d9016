using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos
{
    /// <summary> Configuration settings for the Paytronix gift processor. </summary>
    [Serializable()]
    public class PaytronixGiftOptions : GiftProcessorOptions, ISerialize, IXmlSerialize
    {
        /// <summary> Gets or sets the web service merchant id. </summary>
        [TypingIgnore()]
        public int MerchantId { get; set; }

        /// <summary> Gets or sets the web service password. </summary>
        [SerializeNull()]
        public string Password { get; set; }

        /// <summary> Gets or sets the web service store code for translating various things. </summary>
        [SerializeNull()]
        public string StoreCode { get; set; }

        /// <summary> Gets or sets the web service URL endpoint for processing non-eCommerce transactions. </summary>
        [SerializeNull()]
        public string Url { get; set; }

        /// <summary> Gets or sets the web service username. </summary>
        [SerializeNull()]
        public string Username { get; set; }

        /// <summary> Handles objects read from the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        void ISerialize.Read(IReader reader)
        {
            // This forwards to the protected override so the interface and the base type share one
            // binary field list.
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        void ISerialize.Write(IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        protected override void Read(IReader reader)
        {
            // MerchantId is an int and comes first in the stream. Changing its type or position
            // breaks existing binary data, and the order must match Write.
            this.MerchantId = reader.ReadInt32();
            this.Password = reader.ReadStringNull();
            this.StoreCode = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
            this.Username = reader.ReadStringNull();
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        protected override void Write(IWriter writer)
        {
            writer.WriteInt32(this.MerchantId);
            writer.WriteStringNull(this.Password);
            writer.WriteStringNull(this.StoreCode);
            writer.WriteStringNull(this.Url);
            writer.WriteStringNull(this.Username);
        }

        /// <summary> Handles objects read from the Xml reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        protected override void Read(IXmlReader reader)
        {
            // A missing MerchantId key keeps the current value, which is 0 on a new instance.
            this.MerchantId = reader.ReadInt32("MerchantId", this.MerchantId);
            this.Password = reader.ReadString("Password", this.Password);
            this.StoreCode = reader.ReadString("StoreCode", this.StoreCode);
            this.Url = reader.ReadString("Url", this.Url);
            this.Username = reader.ReadString("Username", this.Username);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        protected override void Write(IXmlWriter writer)
        {
            writer.WriteInt32("MerchantId", this.MerchantId);
            writer.WriteString("Password", this.Password);
            writer.WriteString("StoreCode", this.StoreCode);
            writer.WriteString("Url", this.Url);
            writer.WriteString("Username", this.Username);
        }
    }
}
