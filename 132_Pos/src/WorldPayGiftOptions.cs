/*
 * Gift processing settings for one card processor: merchant, store and terminal identifiers for
 * in-store and e-commerce use, plus a port and a URL. The class reads and writes these seven
 * properties in a binary form and an XML form, both in the same field order. Nothing from the
 * GiftProcessorOptions base is read or written by these methods.
 */
namespace Pos
{
    using System;

    using Syrator;
    using Syrator.Foundation;

    /// <summary>
    /// Defines a collection of Gift Processing options to use when processing a WorldPay transaction.
    /// </summary>
    [Serializable]
    public class WorldPayGiftOptions : GiftProcessorOptions, ISerialize, IXmlSerialize
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the merchant id.
        /// </summary>
        [SerializeNullAttribute]
        public string MerchantId { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the store id (unique id for POS device).
        /// </summary>
        [SerializeNullAttribute]
        public string StoreId { get; set; }

        /// <summary>
        /// Gets or sets the terminal id (unique id for system).
        /// </summary>
        [SerializeNullAttribute]
        public string TerminalId { get; set; }

        /// <summary>
        /// Gets or sets the eCommerce store identifier (unique id for POS device).
        /// </summary>
        [SerializeNullAttribute]
        public string ECommerceStoreId { get; set; }

        /// <summary>
        /// Gets or sets the eCommerce terminal identifier (unique id for system).
        /// </summary>
        [SerializeNullAttribute]
        public string ECommerceTerminalId { get; set; }

        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        [SerializeNullAttribute]
        public string Url { get; set; }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// The binary order is MerchantId, Port, StoreId, TerminalId, ECommerceStoreId,
        /// ECommerceTerminalId, then Url. Write must emit the same sequence, or every later field
        /// is misread.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The string properties marked with SerializeNullAttribute use the ReadStringNull and
            // WriteStringNull pair, while Port uses plain Int32 calls; changing one side without
            // its partner breaks the layout.
            this.MerchantId = reader.ReadStringNull();
            this.Port = reader.ReadInt32();
            this.StoreId = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            this.ECommerceStoreId = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Keep this sequence identical to the binary Read above.
            writer.WriteStringNull(this.MerchantId);
            writer.WriteInt32(this.Port);
            writer.WriteStringNull(this.StoreId);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteStringNull(this.ECommerceStoreId);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.Url);
        }
        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// XML element names equal the property names, and each call passes the property's current
        /// value along with the name.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.Port = reader.ReadInt32("Port", this.Port);
            this.StoreId = reader.ReadString("StoreId", this.StoreId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.ECommerceStoreId = reader.ReadString("ECommerceStoreId", this.ECommerceStoreId);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.Url = reader.ReadString("Url", this.Url);
        }

        /// <summary>
        /// Element names must match those read in the XML Read above.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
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
