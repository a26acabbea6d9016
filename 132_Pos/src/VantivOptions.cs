using System;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Encapsulates Vantiv specific configuration options.
    /// </summary>
    [Serializable]
    public class VantivOptions : ProcessorOptions, ISerialize, IXmlSerialize {
        /// <summary>
        /// Retrieve or assign the bank ID used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string BankId { get; set; }

        /// <summary>
        /// Retrieve or assign the merchant ID used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string MerchantId { get; set; }

        /// <summary>
        /// Retrieve or assign the terminal ID used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string TerminalId { get; set; }

        /// <summary>
        /// Retrieve or assign the bank ID used for processing e-commerce requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string ECommerceBankId { get; set; }

        /// <summary>
        /// Retrieve or assign the merchant ID used for processing e-commerce requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string ECommerceMerchantId { get; set; }

        /// <summary>
        /// Retrieve or assign the terminal ID used for processing e-commerce requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string ECommerceTerminalId { get; set; }

        /// <summary>
        /// Retrieve or assign the authentication username used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string Username { get; set; }

        /// <summary>
        /// Retrieve or assign the authentication password used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string Password { get; set; }

        /// <summary>
        /// Retrieve or assign the address (URL) used for processing requests through the Vantiv payment processor.
        /// </summary>
        [SerializeNull] public string Url { get; set; }

        #region ISerializable Members
        /// <summary>
        /// Binary order must stay identical to ISerialize.Write: bank, merchant and terminal IDs,
        /// their e-commerce counterparts, then credentials and URL.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            this.BankId = reader.ReadStringNull();
            this.MerchantId = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            this.ECommerceBankId = reader.ReadStringNull();
            this.ECommerceMerchantId = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.Username = reader.ReadStringNull();
            this.Password = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
        }

        /// <summary>
        /// No base.Write call, so ProcessorOptions fields are not part of this binary record.
        /// </summary>
        void ISerialize.Write(IWriter writer) {
            writer.WriteStringNull(this.BankId);
            writer.WriteStringNull(this.MerchantId);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteStringNull(this.ECommerceBankId);
            writer.WriteStringNull(this.ECommerceMerchantId);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.Username);
            writer.WriteStringNull(this.Password);
            writer.WriteStringNull(this.Url);
        }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Each value falls back to the current property, so absent elements keep their existing
        /// values.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            this.BankId = reader.ReadString("BankId", this.BankId);
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.ECommerceBankId = reader.ReadString("ECommerceBankId", this.ECommerceBankId);
            this.ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", this.ECommerceMerchantId);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.Username = reader.ReadString("Username", this.Username);
            this.Password = reader.ReadString("Password", this.Password);
            this.Url = reader.ReadString("Url", this.Url);
        }

        /// <summary>
        /// Element names here must match the names Read looks up; renaming one makes old XML fall
        /// back to the current values.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteString("BankId", this.BankId);
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteString("ECommerceBankId", this.ECommerceBankId);
            writer.WriteString("ECommerceMerchantId", this.ECommerceMerchantId);
            writer.WriteString("ECommerceTerminalId", this.ECommerceTerminalId);
            writer.WriteString("Username", this.Username);
            writer.WriteString("Password", this.Password);
            writer.WriteString("Url", this.Url);
        }
        #endregion
    }
}
