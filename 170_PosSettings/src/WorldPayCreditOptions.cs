/*
 * Holds the WorldPay processor settings: six nullable strings and an integer port, exposed as
 * [DataMember] properties with SetProperty setters. Read and Write stream them after the base
 * class's data in declaration order. They use the Null-suffixed string calls for the
 * [SerializeNull] strings and ReadInt32 and WriteInt32 for the port.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class WorldPayCreditOptions : CreditProcessorOptions
    {
        [SerializeNull]
        private string _ecommerceStoreId;
        [SerializeNull]
        private string _ecommerceTerminalId;
        [SerializeNull]
        private string _merchantId;
        /// <summary>
        /// The only non-string field. It is 0 on a new instance, and Write streams 0 until Port is
        /// set.
        /// </summary>
        private int _port;
        [SerializeNull]
        private string _storeId;
        [SerializeNull]
        private string _terminalId;
        [SerializeNull]
        private string _url;

        [DataMember]
        public string ECommerceStoreId { get => this._ecommerceStoreId; set => this.SetProperty(ref this._ecommerceStoreId, value, nameof(this.ECommerceStoreId)); }
        [DataMember]
        public string ECommerceTerminalId { get => this._ecommerceTerminalId; set => this.SetProperty(ref this._ecommerceTerminalId, value, nameof(this.ECommerceTerminalId)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public string MerchantId { get => this._merchantId; set => this.SetProperty(ref this._merchantId, value, nameof(this.MerchantId)); }
        [DataMember]
        public int Port { get => this._port; set => this.SetProperty(ref this._port, value, nameof(this.Port)); }
        [DataMember]
        public string StoreId { get => this._storeId; set => this.SetProperty(ref this._storeId, value, nameof(this.StoreId)); }
        [DataMember]
        public string TerminalId { get => this._terminalId; set => this.SetProperty(ref this._terminalId, value, nameof(this.TerminalId)); }
        [DataMember]
        public string Url { get => this._url; set => this.SetProperty(ref this._url, value, nameof(this.Url)); }

        /// <summary>
        /// Passes CreditProcessor.WorldPay to the base constructor, so the strings start as null
        /// and the port as 0.
        /// </summary>
        public WorldPayCreditOptions()
            : base(CreditProcessor.WorldPay)
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._ecommerceStoreId = reader.ReadStringNull();
            this._ecommerceTerminalId = reader.ReadStringNull();
            this._merchantId = reader.ReadStringNull();
            // The port is the fourth field read, after _merchantId, and Write emits WriteInt32 at
            // the same position. Moving either line on its own would make ReadInt32 consume string
            // data.
            this._port = reader.ReadInt32();
            this._storeId = reader.ReadStringNull();
            this._terminalId = reader.ReadStringNull();
            this._url = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirrors Read with base.Write first, so the output loads back field for field.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._ecommerceStoreId);
            writer.WriteStringNull(this._ecommerceTerminalId);
            writer.WriteStringNull(this._merchantId);
            writer.WriteInt32(this._port);
            writer.WriteStringNull(this._storeId);
            writer.WriteStringNull(this._terminalId);
            writer.WriteStringNull(this._url);
        }
    }
}
