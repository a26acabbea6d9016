/*
 * Holds the Tsys processor settings: three strings exposed as [DataMember] properties with
 * SetProperty setters and streamed by Read and Write after the base class's data. Only
 * _ecommerceDeviceId is marked [SerializeNull] and uses the Null-suffixed calls; the other two use
 * plain ReadString and WriteString.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class TsysCreditOptions : CreditProcessorOptions
    {
        private string _deviceId;
        [SerializeNull]
        private string _ecommerceDeviceId;
        private string _transactionKey;

        [DataMember]
        public string DeviceId { get => this._deviceId; set => this.SetProperty(ref this._deviceId, value, nameof(this.DeviceId)); }
        [DataMember]
        public string ECommerceDeviceId { get => this._ecommerceDeviceId; set => this.SetProperty(ref this._ecommerceDeviceId, value, nameof(this.ECommerceDeviceId)); }
        [DataMember]
        public string TransactionKey { get => this._transactionKey; set => this.SetProperty(ref this._transactionKey, value, nameof(this.TransactionKey)); }

        public TsysCreditOptions()
            : base(CreditProcessor.Tsys)
        {
        }

        /// <summary>
        /// Reads the base data first, then the three fields in Write's order, pairing each field
        /// with the same kind of string call that Write used for it.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._deviceId = reader.ReadString();
            this._ecommerceDeviceId = reader.ReadStringNull();
            this._transactionKey = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(this._deviceId);
            writer.WriteStringNull(this._ecommerceDeviceId);
            writer.WriteString(this._transactionKey);
        }
    }
}
