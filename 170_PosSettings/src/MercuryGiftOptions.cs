/*
 * Holds the settings for the Mercury gift processor variant: two addresses, in-store and
 * e-commerce merchant ids and passwords, two web service addresses and a dial backup flag. It
 * builds its base with GiftProcessor.Mercury and writes the base data first, then eight strings
 * and one boolean in a fixed order that Read repeats exactly.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class MercuryGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryGiftOptions"/> class.
        /// </summary>
        public MercuryGiftOptions() : base(GiftProcessor.Mercury)
        {
        }

        /// <summary>
        /// Setters route through SetProperty, while Read writes the fields directly and bypasses
        /// it.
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
        public string ECommercePassword
        {
            get => _eCommercePassword;
            set => SetProperty(ref _eCommercePassword, value);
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
        public string WebServiceAddress1
        {
            get => _webServiceAddress1;
            set => SetProperty(ref _webServiceAddress1, value);
        }

        [DataMember]
        public string WebServiceAddress2
        {
            get => _webServiceAddress2;
            set => SetProperty(ref _webServiceAddress2, value);
        }

        [DataMember]
        public bool UseDialBackup
        {
            get => _useDialBackup;
            set => SetProperty(ref _useDialBackup, value);
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            // Eight strings go through WriteStringNull, and the UseDialBackup boolean comes last;
            // it must stay last in both methods, because a read that expects a string at that
            // point would take the boolean's data instead.
            base.Write(writer);
            writer.WriteStringNull(_address1);
            writer.WriteStringNull(_address2);
            writer.WriteStringNull(_eCommerceMerchantId);
            writer.WriteStringNull(_eCommercePassword);
            writer.WriteStringNull(_merchantId);
            writer.WriteStringNull(_password);
            writer.WriteStringNull(_webServiceAddress1);
            writer.WriteStringNull(_webServiceAddress2);
            writer.WriteBoolean(_useDialBackup);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            // Each assignment consumes the next value in the order Write produced it. Reordering
            // two string reads here would raise no error but would silently put, for example, the
            // password into the merchant id field.
            base.Read(reader);
            _address1 = reader.ReadStringNull();
            _address2 = reader.ReadStringNull();
            _eCommerceMerchantId = reader.ReadStringNull();
            _eCommercePassword = reader.ReadStringNull();
            _merchantId = reader.ReadStringNull();
            _password = reader.ReadStringNull();
            _webServiceAddress1 = reader.ReadStringNull();
            _webServiceAddress2 = reader.ReadStringNull();
            _useDialBackup = reader.ReadBoolean();
        }

        /// <summary>
        /// Each string field is marked SerializeNull and written with WriteStringNull; only the
        /// boolean field has neither.
        /// </summary>
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        [SerializeNull]
        private string _eCommerceMerchantId;
        [SerializeNull]
        private string _eCommercePassword;
        [SerializeNull]
        private string _merchantId;
        [SerializeNull]
        private string _password;
        [SerializeNull]
        private string _webServiceAddress1;
        [SerializeNull]
        private string _webServiceAddress2;
        private bool _useDialBackup;
    }
}
