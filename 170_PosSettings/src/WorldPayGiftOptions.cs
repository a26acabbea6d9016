/*
 * Holds the settings for the WorldPay gift processor variant: in-store and e-commerce store and
 * terminal ids, a merchant id, a port and a url. It builds its base with GiftProcessor.WorldPay
 * and writes the base data first, then six strings and one Int32 in a fixed order that Read
 * repeats exactly.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class WorldPayGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorldPayGiftOptions"/> class.
        /// </summary>
        public WorldPayGiftOptions() : base(GiftProcessor.WorldPay)
        {
        }

        [DataMember]
        public string ECommerceStoreId
        {
            get => _ecommerceStoreId;
            set => SetProperty(ref _ecommerceStoreId, value);
        }

        [DataMember]
        public string ECommerceTerminalId
        {
            get => _ecommerceTerminalId;
            set => SetProperty(ref _ecommerceTerminalId, value);
        }

        /// <summary>
        /// MerchantId is the only property in this class with TypingIgnore.
        /// </summary>
        [DataMember]
        [TypingIgnore]
        public string MerchantId
        {
            get => _merchantId;
            set => SetProperty(ref _merchantId, value);
        }

        /// <summary>
        /// Port is an int with no range check, so any Int32 value, including zero or a negative
        /// number, is stored and serialized as given.
        /// </summary>
        [DataMember]
        public int Port
        {
            get => _port;
            set => SetProperty(ref _port, value);
        }

        [DataMember]
        public string StoreId
        {
            get => _storeId;
            set => SetProperty(ref _storeId, value);
        }

        [DataMember]
        public string TerminalId
        {
            get => _terminalId;
            set => SetProperty(ref _terminalId, value);
        }

        [DataMember]
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_ecommerceStoreId);
            writer.WriteStringNull(_ecommerceTerminalId);
            writer.WriteStringNull(_merchantId);
            // The port sits fourth, between the merchant id and store id strings, so Read must
            // call ReadInt32 at exactly that point; moving it would make the string and int reads
            // consume each other's data.
            writer.WriteInt32(_port);
            writer.WriteStringNull(_storeId);
            writer.WriteStringNull(_terminalId);
            writer.WriteStringNull(_url);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _ecommerceStoreId = reader.ReadStringNull();
            _ecommerceTerminalId = reader.ReadStringNull();
            _merchantId = reader.ReadStringNull();
            _port = reader.ReadInt32();
            _storeId = reader.ReadStringNull();
            _terminalId = reader.ReadStringNull();
            _url = reader.ReadStringNull();
        }

        [SerializeNull]
        private string _ecommerceStoreId;
        [SerializeNull]
        private string _ecommerceTerminalId;
        [SerializeNull]
        private string _merchantId;
        /// <summary>
        /// This is the only field without SerializeNull, matching the WriteInt32 call that writes
        /// it.
        /// </summary>
        private int _port;
        [SerializeNull]
        private string _storeId;
        [SerializeNull]
        private string _terminalId;
        [SerializeNull]
        private string _url;
    }
}
