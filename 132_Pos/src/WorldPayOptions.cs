using System;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Encapsulates World Pay specific configuration options.
    /// </summary>
    [Serializable]
    public class WorldPayOptions : ProcessorOptions, ISerialize, IXmlSerialize {
        /// <summary>
        /// Retrieve or assign the merchant ID (auth ID) used for processing requests through the World Pay payment processor.
        /// </summary>
        [SerializeNull] public string MerchantId { get; set; }

        /// <summary>
        /// Retrieve or assign the port used for processing requests through the World Pay payment processor.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Retrieve or assign the store id (merchant number).
        /// </summary>
        [SerializeNull] public string StoreId { get; set; }

        /// <summary>
        /// Retrieve or assign the terminal ID (system number).
        /// </summary>
        [SerializeNull] public string TerminalId { get; set; }

        /// <summary>
        /// Retrieve or assign the store id (merchant number) used for processing e-commerce requests.
        /// </summary>
        [SerializeNull] public string ECommerceStoreId { get; set; }

        /// <summary>
        /// Retrieve or assign the terminal ID (system number) used for processing e-commerce requests.
        /// </summary>
        [SerializeNull] public string ECommerceTerminalId { get; set; }

        /// <summary>
        /// Retrieve or assign the address (URL) used for processing requests through the World Pay payment processor.
        /// </summary>
        [SerializeNull] public string Url { get; set; }

        #region ISerializable Members
        /// <summary>
        /// Port sits second, as a fixed four-byte Int32 between two nullable strings; Write must
        /// keep the same position and width.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            this.MerchantId = reader.ReadStringNull();
            this.Port = reader.ReadInt32();
            this.StoreId = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            this.ECommerceStoreId = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
        }

        /// <summary>
        /// Must mirror ISerialize.Read field for field, including writing Port as Int32.
        /// </summary>
        void ISerialize.Write(IWriter writer) {
            writer.WriteStringNull(this.MerchantId);
            writer.WriteInt32(this.Port);
            writer.WriteStringNull(this.StoreId);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteStringNull(this.ECommerceStoreId);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.Url);
        }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Missing elements keep current values, including Port, which stays 0 on a new instance.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.Port = reader.ReadInt32("Port", this.Port);
            this.StoreId = reader.ReadString("StoreId", this.StoreId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.ECommerceStoreId = reader.ReadString("ECommerceStoreId", this.ECommerceStoreId);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.Url = reader.ReadString("Url", this.Url);
        }

        /// <summary>
        /// Element names must match those read in IXmlSerialize.Read.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteInt32("Port", this.Port);
            writer.WriteString("StoreId", this.StoreId);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteString("ECommerceStoreId", this.ECommerceStoreId);
            writer.WriteString("ECommerceTerminalId", this.ECommerceTerminalId);
            writer.WriteString("Url", this.Url);
        }
        #endregion
    }
}
