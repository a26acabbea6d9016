/*
 * Signs a RestSharp request with HMAC-SHA256. Sign builds the data to sign from the request,
 * derives a per-timestamp key from the access key, signs the joined string, and writes
 * clientId:signature plus a timestamp header. When the passed server time is at least two hours
 * ahead of local time, BuildHmacDataToSign first tries to set the system clock to it. If that
 * fails, it uses the server time directly as the timestamp.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using RestSharp;
using InStoreFrontendService.Client.Helpers;

namespace InStoreFrontendService.Client.Services
{
    public class HmacRequestSigner : IHmacRequestSigner
    {
        public const string AuthenticationScheme = "HMAC";
        public const string AuthorizationHeaderName = "Authorization";
        public const string SyratorTimestampHeaderName = "Syrator-Timestamp";
        private const string AccessKeyIsEmpty = "Access key is required for hmac signature";
        private readonly string _clientId;
        private readonly ILogger<HmacRequestSigner> _logger;
        private readonly int _maxHourThreshold = 2;

        public HmacRequestSigner(string clientId, ILogger<HmacRequestSigner> logger)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("clientId is not specified");
            }

            _clientId = clientId;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private HmacDataToSign BuildHmacDataToSign(IRestClient client, IRestRequest request, DateTimeOffset? serverTime=null)
        {           
            // Example: local 08:00 and server 10:30 give 2.5 hours, so the clock is adjusted. A
            // local clock ahead of the server gives a negative gap, and nothing changes.
            DateTimeOffset dtNow = DateTimeOffset.Now;
            if (serverTime != null)
            {
                var hours = (serverTime.Value - dtNow).TotalHours;
                if (hours >= _maxHourThreshold)
                {
                    try
                    {
                        _logger.LogWarning($"Current datetime: {dtNow} is behind server time: {serverTime.Value} by {hours} hours. " +
                                            $"Maintenance Service will update local clock");
                        // The DateTime of a DateTimeOffset has Unspecified kind, so the helper
                        // passes it on without converting. It is the clock time at the parsed
                        // header's offset.
                        DateTimeHelper.SetSystemTime(serverTime.Value.DateTime);
                        dtNow = DateTimeOffset.Now;
                    }
                    catch(Exception ex)
                    {
                        // Setting the clock needs privilege. If it fails, the request is stamped
                        // with the server time so the timestamp still follows the server's clock.
                        _logger.LogError(ex, "Failed to set local time due to an exception. Using provided server time");
                        dtNow = serverTime.Value;
                    }
                }
            }

            var resourceTimestamp = dtNow;
            var dataToSign = new HmacDataToSign
            {
                HttpMethod = request.Method.ToString().ToUpperInvariant(),
                Timestamp = resourceTimestamp,
            };

            var uri = client.BuildUri(request);
            // With an absolute URI, only the path and the query (which keeps its leading '?') are
            // signed, not the host. A relative URI is signed as its raw text.
            if (uri.IsAbsoluteUri)
            {
                dataToSign.Path = uri.AbsolutePath;
                dataToSign.Query = uri.Query;
            }
            else
            {
                dataToSign.Path = uri.OriginalString;
            }

            // Only the first body parameter is hashed, from its string form. With none, ToString
            // substitutes the empty-body hash.
            var bodyParameter = request.Parameters.FirstOrDefault(x => x.Type == ParameterType.RequestBody);
            if (bodyParameter != null)
            {
                dataToSign.BodyHash = HmacDataToSign.ComputeBodyHash(bodyParameter.Value.ToString());
            }

            return dataToSign;
        }

        private byte[] CalculateSignature(HmacDataToSign dataToSign, byte[] key)
        {
            if (dataToSign == null)
            {
                throw new ArgumentNullException(nameof(dataToSign));
            }

            // Two-step derivation: an HMAC of the timestamp text under the access key gives a key
            // used only for this timestamp, and that key then signs the string.
            var signingKey = ComputeSigningKey(dataToSign.GetTimestampAsString(), key);
            var stringToSign = dataToSign.ToString();
            using var sha256 = new HMACSHA256(signingKey);

            return sha256.ComputeHash(HmacStringEncoding.GetBytes(stringToSign));
        }

        private byte[] ComputeSigningKey(string timestamp, byte[] key)
        {
            using var hmac = new HMACSHA256(key);

            return hmac.ComputeHash(HmacStringEncoding.GetBytes(timestamp));
        }

        public void Sign(IRestClient client, IRestRequest request, byte[] key, DateTimeOffset? serverTime=null)
        {
            if (key == null || key.Length is 0)
            {
                throw new ArgumentException(AccessKeyIsEmpty);
            }

            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (client is null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            var dataToSign = BuildHmacDataToSign(client, request, serverTime);

            var signature = CalculateSignature(dataToSign, key);

            var signedKey = _clientId + ":" + Convert.ToBase64String(signature);

            // The header is HMAC followed by the client id, a colon and the Base64 signature.
            request.AddHeader(AuthorizationHeaderName, $"{AuthenticationScheme} {signedKey}");
            request.AddHeader(SyratorTimestampHeaderName, dataToSign.GetTimestampAsString());

            _logger.LogInformation($"Successfully signed request '{client.BuildUri(request).AbsoluteUri}'.");            
        }
    }
}
