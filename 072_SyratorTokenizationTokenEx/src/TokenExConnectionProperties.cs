/*
 * Holds the service URL, tokenization id and API key that the TokenEx constructor copies into its
 * fields, on a class based on ConnectionProperties.
 */
using Syrator.Credit;

namespace Syrator.Tokenization.TokenEx
{
    public class TokenExConnectionProperties : ConnectionProperties
    {
        private readonly string _apiKey;
        private readonly string _serviceUrl;
        private readonly string _tokenExId;

        public string ApiKey
        {
            get { return _apiKey; }
        }

        public string ServiceUrl
        {
            get { return _serviceUrl; }
        }

        public string TokenExId
        {
            get { return _tokenExId; }
        }

        /// <summary>
        /// The values are stored as given, with no checks; a trailing slash on serviceUrl is
        /// optional because the request code adds one when it is missing.
        /// </summary>
        public TokenExConnectionProperties(string serviceUrl, string tokenExId, string apiKey)
        {
            _serviceUrl = serviceUrl;
            _tokenExId = tokenExId;
            _apiKey = apiKey;
        }
    }
}
