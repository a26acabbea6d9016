/*
 * Holds the settings for the Vantiv gift processor variant: bank, merchant and terminal ids for
 * both in-store and e-commerce use, plus a password, a url and a username. It builds its base with
 * GiftProcessor.Vantiv and writes the base data first, then nine strings through WriteStringNull
 * in alphabetical order of field name, which Read repeats exactly.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class VantivGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VantivGiftOptions"/> class.
        /// </summary>
        public VantivGiftOptions() : base(GiftProcessor.Vantiv)
        {
        }

        /// <summary>
        /// Setters go through SetProperty, but Read assigns the fields directly, so loading does
        /// not invoke it.
        /// </summary>
        [DataMember]
        public string BankId
        {
            get => _bankId;
            set => SetProperty(ref _bankId, value);
        }

        [DataMember]
        public string ECommerceBankId
        {
            get => _eCommerceBankId;
            set => SetProperty(ref _eCommerceBankId, value);
        }

        /// <summary>
        /// Only the two merchant id properties carry TypingIgnore in this class.
        /// </summary>
        [DataMember]
        [TypingIgnore]
        public string ECommerceMerchantId
        {
            get => _eCommerceMerchantId;
            set => SetProperty(ref _eCommerceMerchantId, value);
        }

        [DataMember]
        public string ECommerceTerminalId
        {
            get => _eCommerceTerminalId;
            set => SetProperty(ref _eCommerceTerminalId, value);
        }

        [DataMember]
        [TypingIgnore]
        public string MerchantId
        {
            get => _merchantId;
            set => SetProperty(ref _merchantId, value);
        }

        [DataMember]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        [DataMember]
        public string TerminalId
        {
            get => _terminalId;
            set => SetProperty(ref _terminalId, value);
        }

        /// <summary>
        /// Url is stored as a plain string, and nothing in this class checks its form.
        /// </summary>
        [DataMember]
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        [DataMember]
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            // Base data goes first, so the base Read consumes its own part before these fields are
            // read.
            base.Write(writer);
            writer.WriteStringNull(_bankId);
            writer.WriteStringNull(_eCommerceBankId);
            writer.WriteStringNull(_eCommerceMerchantId);
            writer.WriteStringNull(_eCommerceTerminalId);
            writer.WriteStringNull(_merchantId);
            writer.WriteStringNull(_password);
            writer.WriteStringNull(_terminalId);
            writer.WriteStringNull(_url);
            writer.WriteStringNull(_username);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            // All nine values are strings, so an order mismatch with Write raises no error;
            // reading _merchantId before _eCommerceMerchantId, for example, would swap the two ids
            // on every load.
            base.Read(reader);
            _bankId = reader.ReadStringNull();
            _eCommerceBankId = reader.ReadStringNull();
            _eCommerceMerchantId = reader.ReadStringNull();
            _eCommerceTerminalId = reader.ReadStringNull();
            _merchantId = reader.ReadStringNull();
            _password = reader.ReadStringNull();
            _terminalId = reader.ReadStringNull();
            _url = reader.ReadStringNull();
            _username = reader.ReadStringNull();
        }

        /// <summary>
        /// Every field is marked SerializeNull and written with WriteStringNull. A field added
        /// later has to take the same position in both Write and Read.
        /// </summary>
        [SerializeNull]
        private string _bankId;
        [SerializeNull]
        private string _eCommerceBankId;
        [SerializeNull]
        private string _eCommerceMerchantId;
        [SerializeNull]
        private string _eCommerceTerminalId;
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
    }
}
