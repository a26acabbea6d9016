/*
 * Holds the settings for the Valutec gift processor variant: two addresses, a client key, and
 * in-store and e-commerce terminal ids, all as strings. It builds its base with
 * GiftProcessor.Valutec and writes the base data first, then the five strings through
 * WriteStringNull in a fixed order that Read repeats.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class ValutecGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValutecGiftOptions"/> class.
        /// </summary>
        public ValutecGiftOptions() : base(GiftProcessor.Valutec)
        {
        }

        /// <summary>
        /// No property in this class carries TypingIgnore. Setters go through SetProperty, while
        /// Read assigns the fields directly.
        /// </summary>
        [DataMember]
        public string Address1
        {
            get => _address1;
            set => SetProperty(ref _address1, value);
        }

        [DataMember]
        public string Address2
        {
            get => _address2;
            set => SetProperty(ref _address2, value);
        }

        [DataMember]
        public string ClientKey
        {
            get => _clientKey;
            set => SetProperty(ref _clientKey, value);
        }

        [DataMember]
        public string ECommerceTerminalId
        {
            get => _ecommerceTerminalId;
            set => SetProperty(ref _ecommerceTerminalId, value);
        }

        [DataMember]
        public string TerminalId
        {
            get => _terminalId;
            set => SetProperty(ref _terminalId, value);
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Every value here has the same type, so an order mismatch between Write and Read
            // would raise no error; it would silently move values, for example putting the client
            // key into the e-commerce terminal id.
            writer.WriteStringNull(_address1);
            writer.WriteStringNull(_address2);
            writer.WriteStringNull(_clientKey);
            writer.WriteStringNull(_ecommerceTerminalId);
            writer.WriteStringNull(_terminalId);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _address1 = reader.ReadStringNull();
            _address2 = reader.ReadStringNull();
            _clientKey = reader.ReadStringNull();
            _ecommerceTerminalId = reader.ReadStringNull();
            _terminalId = reader.ReadStringNull();
        }

        /// <summary>
        /// Each field is marked SerializeNull, matching the WriteStringNull call that writes it.
        /// </summary>
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        [SerializeNull]
        private string _clientKey;
        [SerializeNull]
        private string _ecommerceTerminalId;
        [SerializeNull]
        private string _terminalId;
    }
}
