/*
 * Stores a base URL and an API key for the Gardatra loyalty provider and serialises them after the
 * base LoyaltyProviderOptions fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    /// <summary>
    /// Gardatra loyalty settings: a base URL and an API key.
    /// </summary>
    [DataContract]
    public class GardatraLoyaltyProviderOptions : LoyaltyProviderOptions
    {
        private string _apiKey;
        private string _baseUrl;

        [DataMember]
        public string ApiKey
        {
            get { return _apiKey; }
            set { SetProperty(ref _apiKey, value); }
        }

        [DataMember]
        public string BaseUrl
        {
            get { return _baseUrl; }
            set { SetProperty(ref _baseUrl, value); }
        }

        public GardatraLoyaltyProviderOptions()
            : base(LoyaltyProvider.Gardatra)
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The stream order is base URL then API key, the reverse of the field declarations.
            // Write uses the same order, so both methods must change together.
            _baseUrl = reader.ReadString();
            _apiKey = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Both strings use the plain WriteString, matching the plain ReadString calls in Read.
            writer.WriteString(_baseUrl);
            writer.WriteString(_apiKey);
        }
    }
}
