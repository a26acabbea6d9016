/*
 * Holds the Vantiv processor settings as nine nullable strings, each marked [SerializeNull],
 * exposed as [DataMember] properties whose setters call SetProperty. Read and Write stream them
 * after the base class's data in declaration order with the Null-suffixed string calls. Read fills
 * the backing fields directly rather than going through the setters.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class VantivCreditOptions : CreditProcessorOptions
    {
        [SerializeNull]
        private string _bankId;
        [SerializeNull]
        private string _ecommerceBankId;
        [SerializeNull]
        private string _ecommerceMerchantId;
        [SerializeNull]
        private string _ecommerceTerminalId;
        [SerializeNull]
        private string _merchantId;
        [SerializeNull]
        private string _password;
        [SerializeNull]
        private string _terminalId;
        [SerializeNull]
        private string _url;
        [SerializeNull]
        private string _username;

        [DataMember]
        public string BankId { get => this._bankId; set => this.SetProperty(ref this._bankId, value, nameof(this.BankId)); }
        [DataMember]
        public string ECommerceBankId { get => this._ecommerceBankId; set => this.SetProperty(ref this._ecommerceBankId, value, nameof(this.ECommerceBankId)); }
        /// <summary>
        /// ECommerceMerchantId and MerchantId are the properties in this class marked with
        /// TypingIgnoreAttribute; the bank, terminal, credential and URL properties are not.
        /// </summary>
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string ECommerceMerchantId { get => this._ecommerceMerchantId; set => this.SetProperty(ref this._ecommerceMerchantId, value, nameof(this.ECommerceMerchantId)); }
        [DataMember]
        public string ECommerceTerminalId { get => this._ecommerceTerminalId; set => this.SetProperty(ref this._ecommerceTerminalId, value, nameof(this.ECommerceTerminalId)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string MerchantId { get => this._merchantId; set => this.SetProperty(ref this._merchantId, value, nameof(this.MerchantId)); }
        [DataMember]
        public string Password { get => this._password; set => this.SetProperty(ref this._password, value, nameof(this.Password)); }
        [DataMember]
        public string TerminalId { get => this._terminalId; set => this.SetProperty(ref this._terminalId, value, nameof(this.TerminalId)); }
        [DataMember]
        public string Url { get => this._url; set => this.SetProperty(ref this._url, value, nameof(this.Url)); }
        [DataMember]
        public string Username { get => this._username; set => this.SetProperty(ref this._username, value, nameof(this.Username)); }

        /// <summary>
        /// Passes CreditProcessor.Vantiv to the base constructor, so all nine strings start as
        /// null.
        /// </summary>
        public VantivCreditOptions()
            : base(CreditProcessor.Vantiv)
        {
        }

        /// <summary>
        /// base.Read must run before the first field so the stream position sits past the base
        /// class's data, matching base.Write at the top of Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._bankId = reader.ReadStringNull();
            this._ecommerceBankId = reader.ReadStringNull();
            // The merchant and terminal fields are ordered alphabetically, with the e-commerce
            // ones first. Because every field is a string, reading _merchantId before
            // _ecommerceMerchantId would load each value into the other field.
            this._ecommerceMerchantId = reader.ReadStringNull();
            this._ecommerceTerminalId = reader.ReadStringNull();
            this._merchantId = reader.ReadStringNull();
            this._password = reader.ReadStringNull();
            this._terminalId = reader.ReadStringNull();
            this._url = reader.ReadStringNull();
            this._username = reader.ReadStringNull();
        }

        /// <summary>
        /// Keeps the same order as Read, call for call, so a field added to one method must go in
        /// the same position in the other.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._bankId);
            writer.WriteStringNull(this._ecommerceBankId);
            writer.WriteStringNull(this._ecommerceMerchantId);
            writer.WriteStringNull(this._ecommerceTerminalId);
            writer.WriteStringNull(this._merchantId);
            writer.WriteStringNull(this._password);
            writer.WriteStringNull(this._terminalId);
            writer.WriteStringNull(this._url);
            writer.WriteStringNull(this._username);
        }
    }
}
