/*
 * Holds the settings for the Fenvivia loyalty provider, three strings and three integers, and
 * copies them to and from a binary stream after the fields of the LoyaltyProviderOptions base.
 * Each property setter goes through SetProperty from the base, and the constructor passes
 * LoyaltyProvider.Fenvivia to the base as the provider kind.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    /// <summary>
    /// FENVIVIA loyalty settings: endpoint, retailer and store ids, a default discount and retry
    /// settings.
    /// </summary>
    [DataContract]
    public class FenviviaLoyaltyProviderOptions : LoyaltyProviderOptions
    {
        private string _endpointUrl;
        private string _retailerId;
        private string _storeId;
        private int _defaultDiscountId;
        private int _maxRetryAttempts;
        private int _retryIntervalSeconds;

        [DataMember]
        public string EndpointUrl
        {
            get { return _endpointUrl; }
            set { SetProperty(ref _endpointUrl, value); }
        }

        [DataMember]
        public string RetailerId
        {
            get { return _retailerId; }
            set { SetProperty(ref _retailerId, value); }
        }

        [DataMember]
        public string StoreId
        {
            get { return _storeId; }
            set { SetProperty(ref _storeId, value); }
        }

        [DataMember]
        public int DefaultDiscountId
        {
            get { return _defaultDiscountId; }
            set { SetProperty(ref _defaultDiscountId, value); }
        }

        [DataMember]
        public int MaxRetryAttempts
        {
            get { return _maxRetryAttempts; }
            set { SetProperty(ref _maxRetryAttempts, value); }
        }

        [DataMember]
        public int RetryIntervalSeconds
        {
            get { return _retryIntervalSeconds; }
            set { SetProperty(ref _retryIntervalSeconds, value); }
        }

        public FenviviaLoyaltyProviderOptions()
            : base(LoyaltyProvider.Fenvivia)
        {
        }

        /// <summary>
        /// Reads fields in exactly the order Write emits them, base fields first. The stream
        /// carries no field names, so reordering, inserting or removing a call here without the
        /// same change in Write misaligns every later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The three strings use the Null variants of the reader calls to match WriteStringNull
            // in Write. Each position must use the same kind of call in both methods or the stream
            // falls out of step.
            _endpointUrl = reader.ReadStringNull();
            _retailerId = reader.ReadStringNull();
            _storeId = reader.ReadStringNull();
            _defaultDiscountId = reader.ReadInt32();
            _maxRetryAttempts = reader.ReadInt32();
            _retryIntervalSeconds = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_endpointUrl);
            writer.WriteStringNull(_retailerId);
            writer.WriteStringNull(_storeId);
            writer.WriteInt32(_defaultDiscountId);
            writer.WriteInt32(_maxRetryAttempts);
            writer.WriteInt32(_retryIntervalSeconds);
        }
    }
}
