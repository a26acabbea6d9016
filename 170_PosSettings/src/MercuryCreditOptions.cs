/*
 * Holds the Mercury processor settings: eight nullable strings and one bool flag, exposed as
 * [DataMember] properties whose setters go through SetProperty. Read and Write carry them after
 * the base class's data in declaration order. They use the Null-suffixed string calls for each
 * [SerializeNull] string and ReadBoolean and WriteBoolean for the flag.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class MercuryCreditOptions : CreditProcessorOptions
    {
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        [SerializeNull]
        private string _ecommerceMerchantId;
        [SerializeNull]
        private string _ecommercePassword;
        [SerializeNull]
        private string _merchantId;
        [SerializeNull]
        private string _password;
        /// <summary>
        /// The only non-string field here. As a bool it is false on a new instance, and false is
        /// what Write streams until UseDialBackup is set.
        /// </summary>
        private bool _useDialBackup;
        [SerializeNull]
        private string _webServiceAddress1;
        [SerializeNull]
        private string _webServiceAddress2;

        [DataMember]
        public string Address1 { get => this._address1; set => this.SetProperty(ref this._address1, value, nameof(this.Address1)); }
        [DataMember]
        public string Address2 { get => this._address2; set => this.SetProperty(ref this._address2, value, nameof(this.Address2)); }
        /// <summary>
        /// ECommerceMerchantId and MerchantId carry TypingIgnoreAttribute besides [DataMember],
        /// unlike the other properties in this class.
        /// </summary>
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string ECommerceMerchantId { get => this._ecommerceMerchantId; set => this.SetProperty(ref this._ecommerceMerchantId, value, nameof(this.ECommerceMerchantId)); }
        [DataMember]
        public string ECommercePassword { get => this._ecommercePassword; set => this.SetProperty(ref this._ecommercePassword, value, nameof(this.ECommercePassword)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string MerchantId { get => this._merchantId; set => this.SetProperty(ref this._merchantId, value, nameof(this.MerchantId)); }
        [DataMember]
        public string Password { get => this._password; set => this.SetProperty(ref this._password, value, nameof(this.Password)); }
        [DataMember]
        public bool UseDialBackup { get => this._useDialBackup; set => this.SetProperty(ref this._useDialBackup, value, nameof(this.UseDialBackup)); }
        [DataMember]
        public string WebServiceAddress1 { get => this._webServiceAddress1; set => this.SetProperty(ref this._webServiceAddress1, value, nameof(this.WebServiceAddress1)); }
        [DataMember]
        public string WebServiceAddress2 { get => this._webServiceAddress2; set => this.SetProperty(ref this._webServiceAddress2, value, nameof(this.WebServiceAddress2)); }

        /// <summary>
        /// Passes CreditProcessor.Mercury to the base constructor, so the strings start as null and
        /// the flag as false.
        /// </summary>
        public MercuryCreditOptions()
            : base(CreditProcessor.Mercury)
        {
        }

        /// <summary>
        /// Consumes the base data, then the nine fields in Write's order. The boolean is the
        /// seventh field, between _password and _webServiceAddress1, and both methods must keep it
        /// in that position.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._address1 = reader.ReadStringNull();
            this._address2 = reader.ReadStringNull();
            this._ecommerceMerchantId = reader.ReadStringNull();
            this._ecommercePassword = reader.ReadStringNull();
            this._merchantId = reader.ReadStringNull();
            this._password = reader.ReadStringNull();
            // Example: if Write moved the boolean after _webServiceAddress2 but this line stayed
            // here, ReadBoolean would consume the start of the first web service address and both
            // address fields after it would be misaligned.
            this._useDialBackup = reader.ReadBoolean();
            this._webServiceAddress1 = reader.ReadStringNull();
            this._webServiceAddress2 = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirrors Read call for call, with base.Write first and WriteBoolean in the seventh slot.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._address1);
            writer.WriteStringNull(this._address2);
            writer.WriteStringNull(this._ecommerceMerchantId);
            writer.WriteStringNull(this._ecommercePassword);
            writer.WriteStringNull(this._merchantId);
            writer.WriteStringNull(this._password);
            writer.WriteBoolean(this._useDialBackup);
            writer.WriteStringNull(this._webServiceAddress1);
            writer.WriteStringNull(this._webServiceAddress2);
        }
    }
}
