/*
 * Holds the DrameMex processor's connection settings as string fields that serialize two ways: as
 * [DataMember] properties for data-contract serialization, and through the Read and Write
 * overrides, which stream the same fields after the base class's own data. Read assigns the
 * backing fields directly, so loading a stream never passes through the property setters or
 * SetProperty. Fields marked [SerializeNull] are the ones streamed with the Null-suffixed string
 * calls, and the rest use plain ReadString and WriteString.
 */
namespace Pos.Settings
{
    using System;
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Options for the DrameMex processor. Every property setter goes through SetProperty so
    /// listeners hear of changes, and Read and Write must stay in the same field order or saved
    /// data will shift into the wrong fields.
    /// </summary>
    [DataContract]
    public class DrameMexCreditOptions : CreditProcessorOptions
    {
        /// <summary>
        /// Fields are declared in alphabetical order by name, and Read and Write stream them in
        /// this same order, so this list can be used to check both methods position by position.
        /// </summary>
        [SerializeNull]
        private string _address1;
        /// <summary>
        /// _applicationId and _datawireId carry no [SerializeNull], and Read and Write use plain
        /// ReadString and WriteString for them. A new instance holds null here until a value is
        /// set.
        /// </summary>
        private string _applicationId;
        private string _datawireId;
        [SerializeNull]
        private string _ecommerceDatawireId;
        [SerializeNull]
        private string _ecommerceGroupId;
        [SerializeNull]
        private string _ecommerceMerchantCategoryCode;
        [SerializeNull]
        private string _ecommerceMerchantId;
        [SerializeNull]
        private string _ecommerceTerminalId;
        [SerializeNull]
        private string _ecommerceTokenType;
        [SerializeNull]
        private string _groupId;
        [SerializeNull]
        private string _merchantCategoryCode;
        /// <summary>
        /// _merchantId, _serviceId and _terminalId also lack [SerializeNull] and are streamed with
        /// the plain string calls, unlike the fields declared around them.
        /// </summary>
        private string _merchantId;
        private string _serviceId;
        private string _terminalId;
        [SerializeNull]
        private string _tokenType;

        [DataMember]
        public string Address1 { get => this._address1; set => this.SetProperty(ref this._address1, value, nameof(this.Address1)); }
        [DataMember]
        public string ApplicationId { get => this._applicationId; set => this.SetProperty(ref this._applicationId, value, nameof(this.ApplicationId)); }
        [DataMember]
        public string DatawireId { get => this._datawireId; set => this.SetProperty(ref this._datawireId, value, nameof(this.DatawireId)); }
        [DataMember]
        public string ECommerceDatawireId { get => this._ecommerceDatawireId; set => this.SetProperty(ref this._ecommerceDatawireId, value, nameof(this.ECommerceDatawireId)); }
        [DataMember]
        public string ECommerceGroupId { get => this._ecommerceGroupId; set => this.SetProperty(ref this._ecommerceGroupId, value, nameof(this.ECommerceGroupId)); }
        [DataMember]
        public string ECommerceMerchantCategoryCode { get => this._ecommerceMerchantCategoryCode; set => this.SetProperty(ref this._ecommerceMerchantCategoryCode, value, nameof(this.ECommerceMerchantCategoryCode)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string ECommerceMerchantId { get => this._ecommerceMerchantId; set => this.SetProperty(ref this._ecommerceMerchantId, value, nameof(this.ECommerceMerchantId)); }
        [DataMember]
        public string ECommerceTerminalId { get => this._ecommerceTerminalId; set => this.SetProperty(ref this._ecommerceTerminalId, value, nameof(this.ECommerceTerminalId)); }
        [DataMember]
        public string ECommerceTokenType { get => this._ecommerceTokenType; set => this.SetProperty(ref this._ecommerceTokenType, value, nameof(this.ECommerceTokenType)); }
        [DataMember]
        public string GroupId { get => this._groupId; set => this.SetProperty(ref this._groupId, value, nameof(this.GroupId)); }
        [DataMember]
        public string MerchantCategoryCode { get => this._merchantCategoryCode; set => this.SetProperty(ref this._merchantCategoryCode, value, nameof(this.MerchantCategoryCode)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string MerchantId { get => this._merchantId; set => this.SetProperty(ref this._merchantId, value, nameof(this.MerchantId)); }
        [DataMember]
        public string ServiceId { get => this._serviceId; set => this.SetProperty(ref this._serviceId, value, nameof(this.ServiceId)); }
        [DataMember]
        public string TerminalId { get => this._terminalId; set => this.SetProperty(ref this._terminalId, value, nameof(this.TerminalId)); }
        [DataMember]
        public string TokenType { get => this._tokenType; set => this.SetProperty(ref this._tokenType, value, nameof(this.TokenType)); }

        /// <summary>
        /// Passes CreditProcessor.DrameMex to the base constructor and sets no fields, so all
        /// fifteen strings start as null.
        /// </summary>
        public DrameMexCreditOptions()
            : base(CreditProcessor.DrameMex)
        {
        }

        /// <summary>
        /// Restores the fields from a stream produced by Write. base.Read consumes the base class's
        /// data first, then the fifteen fields are read in Write's order, each with the read call
        /// that matches its write call.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Must stay first to mirror base.Write at the top of Write; otherwise this class would
            // start reading inside the base class's data.
            base.Read(reader);
            this._address1 = reader.ReadStringNull();
            // Example: if Write emitted _datawireId before _applicationId while this order stayed
            // the same, a saved ApplicationId "A" and DatawireId "D" would load as ApplicationId
            // "D" and DatawireId "A".
            this._applicationId = reader.ReadString();
            this._datawireId = reader.ReadString();
            this._ecommerceDatawireId = reader.ReadStringNull();
            this._ecommerceGroupId = reader.ReadStringNull();
            this._ecommerceMerchantCategoryCode = reader.ReadStringNull();
            this._ecommerceMerchantId = reader.ReadStringNull();
            this._ecommerceTerminalId = reader.ReadStringNull();
            this._ecommerceTokenType = reader.ReadStringNull();
            this._groupId = reader.ReadStringNull();
            this._merchantCategoryCode = reader.ReadStringNull();
            this._merchantId = reader.ReadString();
            this._serviceId = reader.ReadString();
            this._terminalId = reader.ReadString();
            this._tokenType = reader.ReadStringNull();
        }

        /// <summary>
        /// Emits the base data, then the fields in declaration order, using WriteStringNull for
        /// each [SerializeNull] field and WriteString for the others, exactly as Read expects them.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._address1);
            writer.WriteString(this._applicationId);
            writer.WriteString(this._datawireId);
            writer.WriteStringNull(this._ecommerceDatawireId);
            writer.WriteStringNull(this._ecommerceGroupId);
            writer.WriteStringNull(this._ecommerceMerchantCategoryCode);
            writer.WriteStringNull(this._ecommerceMerchantId);
            writer.WriteStringNull(this._ecommerceTerminalId);
            writer.WriteStringNull(this._ecommerceTokenType);
            writer.WriteStringNull(this._groupId);
            writer.WriteStringNull(this._merchantCategoryCode);
            // Switches back to WriteString for the three fields without [SerializeNull]; Read uses
            // ReadString for the same three fields at the same positions.
            writer.WriteString(this._merchantId);
            writer.WriteString(this._serviceId);
            writer.WriteString(this._terminalId);
            writer.WriteStringNull(this._tokenType);
        }
    }
}
