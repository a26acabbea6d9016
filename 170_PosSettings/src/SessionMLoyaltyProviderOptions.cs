/*
 * Holds the SessionM loyalty provider settings: connection and credential strings, a discount id,
 * an optional offline discount id with a message, and a QR code URL override. Read and Write
 * serialise them after the base LoyaltyProviderOptions fields. They use the Null variants of the
 * calls for every string and for the nullable offline id, and the plain Int32 call only for
 * DiscountId.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class SessionMLoyaltyProviderOptions : LoyaltyProviderOptions
    {
        private string _baseUrl;
        private string _clientID;
        private string _storeID;
        private string _APIKey;
        private string _clientSecret;
        private int _discountId;
        /// <summary>
        /// Nullable, unlike _discountId, so a missing offline discount is distinct from an id of 0.
        /// It is paired with ReadInt32Null and WriteInt32Null.
        /// </summary>
        private int? _offlineDiscountId;
        private string _offlineDiscountMessage;
        private string _qrCodeUrlOverride;

        [DataMember]
        public string BaseUrl
        {
            get { return _baseUrl; }
            set { SetProperty(ref _baseUrl, value); }
        }

        [DataMember]
        public string ClientID
        {
            get { return _clientID; }
            set { SetProperty(ref _clientID, value); }
        }

        [DataMember]
        public string StoreID
        {
            get { return _storeID; }
            set { SetProperty(ref _storeID, value); }
        }

        [DataMember]
        public string APIKey
        {
            get { return _APIKey; }
            set { SetProperty(ref _APIKey, value); }
        }

        [DataMember]
        public string ClientSecret
        {
            get { return _clientSecret; }
            set { SetProperty(ref _clientSecret, value); }
        }

        [DataMember]
        public int DiscountId
        {
            get { return _discountId; }
            set { SetProperty(ref _discountId, value); }
        }

        [DataMember]
        public int? OfflineDiscountId
        {
            get { return _offlineDiscountId; }
            set { SetProperty(ref _offlineDiscountId, value); }
        }

        [DataMember]
        public string OfflineDiscountMessage
        {
            get { return _offlineDiscountMessage; }
            set { SetProperty(ref _offlineDiscountMessage, value); }
        }

        [DataMember]
        public string QrCodeUrlOverride
        {
            get { return _qrCodeUrlOverride; }
            set { SetProperty(ref _qrCodeUrlOverride, value); }
        }

        public SessionMLoyaltyProviderOptions()
            : base(LoyaltyProvider.SessionM)
        {
        }

        /// <summary>
        /// Reads in the same order Write emits, base fields first. The stream is positional, so any
        /// change to the sequence must be made in both methods together or every later value is
        /// read into the wrong field.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _baseUrl = reader.ReadStringNull();
            _clientID = reader.ReadStringNull();
            _storeID = reader.ReadStringNull();
            _APIKey = reader.ReadStringNull();
            _clientSecret = reader.ReadStringNull();
            _discountId = reader.ReadInt32();
            // Must pair with WriteInt32Null in Write, because the read call and write call at each
            // position have to be the same kind.
            _offlineDiscountId = reader.ReadInt32Null();
            _offlineDiscountMessage = reader.ReadStringNull();
            _qrCodeUrlOverride = reader.ReadStringNull();
        }

        /// <summary>
        /// Emits nine values after the base fields, in the order Read expects.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_baseUrl);
            writer.WriteStringNull(_clientID);
            writer.WriteStringNull(_storeID);
            writer.WriteStringNull(_APIKey);
            writer.WriteStringNull(_clientSecret);
            writer.WriteInt32(_discountId);
            writer.WriteInt32Null(_offlineDiscountId);
            writer.WriteStringNull(_offlineDiscountMessage);
            writer.WriteStringNull(_qrCodeUrlOverride);
        }
    }
}
