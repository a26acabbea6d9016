/*
 * Holds the settings for the Paytronix gift processor variant, with its base built from
 * GiftProcessor.Paytronix. The stream overrides write the base data first, then the merchant id as
 * an Int32 and four strings through WriteStringNull, and Read takes them back in the same order.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class PaytronixGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaytronixGiftOptions"/> class.
        /// </summary>
        public PaytronixGiftOptions() : base(GiftProcessor.Paytronix)
        {
        }

        /// <summary>
        /// MerchantId is an int in this class, unlike the string merchant ids of the other gift
        /// option classes, and it is the only property here with TypingIgnore.
        /// </summary>
        [DataMember]
        [TypingIgnore]
        public int MerchantId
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
        public string StoreCode
        {
            get => _storeCode;
            set => SetProperty(ref _storeCode, value);
        }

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
            base.Write(writer);
            // The int comes first, so Read must call ReadInt32 before any ReadStringNull; swapping
            // it with a string read would misalign every field after it.
            writer.WriteInt32(_merchantId);
            writer.WriteStringNull(_password);
            writer.WriteStringNull(_storeCode);
            writer.WriteStringNull(_url);
            writer.WriteStringNull(_username);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _merchantId = reader.ReadInt32();
            _password = reader.ReadStringNull();
            _storeCode = reader.ReadStringNull();
            _url = reader.ReadStringNull();
            _username = reader.ReadStringNull();
        }

        /// <summary>
        /// This is the only field without SerializeNull, matching the WriteInt32 call that writes
        /// it.
        /// </summary>
        private int _merchantId;
        
        [SerializeNull]
        private string _password;
        
        [SerializeNull]
        private string _storeCode;
        
        [SerializeNull]
        private string _url;
        
        [SerializeNull]
        private string _username;
    }
}
