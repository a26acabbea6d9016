/*
 * Tokenizes, detokenizes and deletes card numbers by posting JSON to a remote tokenization
 * service. Each public method builds a request object, serializes it with camel-case property
 * names, and passes it to MakeRequest. MakeRequest joins the service URL with the operation name,
 * adds the id, API key and PCI scheme headers, and returns the body of a 200 reply. The reply is
 * deserialized and checked for failure. Requests and replies are logged only as copies in which
 * all but the last four characters of the token or card number are replaced by asterisks. Every
 * exception leaving a public method is wrapped in a TokenizationException.
 */
using Syrator.Tokenization.TokenEx.Constants;
using Syrator.Tokenization.TokenEx.Request;
using Syrator.Tokenization.TokenEx.Response;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Text;

namespace Syrator.Tokenization.TokenEx
{
    public class TokenEx : ITokenizeCreditCards
    {
        private const int TimeoutMilliseconds = 60000;
        private readonly string _apiKey;
        private readonly string _serviceUrl;
        private readonly string _tokenExId;

        private ILogger Logger { get; set; }

        private const string LogPrefix = "TokenEx Tokenizer - ";

        public TokenEx(TokenExConnectionProperties connectionProperties)
        {
            _serviceUrl = connectionProperties.ServiceUrl;
            _tokenExId = connectionProperties.TokenExId;
            _apiKey = connectionProperties.ApiKey;

            try
            {
                // If CreateLogger yields null, a NullLogger is used, so logging calls still have a
                // target.
                Logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(false).CreateLogger<TokenEx>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<TokenEx>();

                Logger?.LogInformation($"{LogPrefix}Initialized - V2");
            }
            catch
            {
                // Any failure while resolving the logger leaves Logger null, and every later call
                // goes through Logger?. so logging simply turns off.
                Logger = null;
            }
        }

        private string MakeRequest(string path, string requestJson)
        {
            var serviceUrlSuffix = _serviceUrl.EndsWith("/") ? "" : "/";
            var url = _serviceUrl + serviceUrlSuffix + path;
            var response = string.Empty;

            try
            {
                const SecurityProtocolType protocolTypeTls12 = SecurityProtocolType.Tls12;

                // ServicePointManager is static, so this sets TLS 1.2 for the whole process, and
                // it is set again on every request.
                ServicePointManager.SecurityProtocol = protocolTypeTls12;

                var request = (HttpWebRequest)WebRequest.Create(url);

                // ASCII encoding turns any non-ASCII character into '?'; ContentLength below comes
                // from this byte count, not from the string length.
                var byteValue = Encoding.ASCII.GetBytes(requestJson);
                request.ContentType = "application/json";

                // Tokenex Configuration
                request.Headers.Add("tx-token-scheme:PCI");
                request.Headers.Add($"tx-tokenex-id:{_tokenExId}");
                request.Headers.Add($"tx-apikey:{_apiKey}");

                request.Method = "POST";
                request.ContentLength = byteValue.Length;
                // A value of -1 is infinite for HttpWebRequest, so the call waits on the service
                // with no client-side timeout.
                request.Timeout = -1;

                // The body must be written and the stream closed before GetResponse sends the
                // request.
                var postStream = request.GetRequestStream();
                postStream.Write(byteValue, 0, byteValue.Length);
                postStream.Close();

                using (var webResponse = (HttpWebResponse)request.GetResponse())
                {
                    // Only a 200 status fills the result; any other status that returns normally
                    // leaves it an empty string.
                    if (webResponse.StatusCode == HttpStatusCode.OK)
                    {
                        response = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();
                    }
                }

                return response;
            }
            catch (CommunicationException cex)
            {
                throw new TokenizationCommunicationException(cex.Message);
            }
            catch (TimeoutException tex)
            {
                throw new TokenizationCommunicationException(tex.Message);
            }
        }

        public bool DeleteToken(string token)
        {
            try
            {
                var tokenExRequest = new TokenExDeleteRequest
                {
                    Token = token
                };

                // Camel-case names make Token serialize as "token" and Data as "data" in the JSON
                // body.
                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                };

                // A second request object with the masked token is serialized only for the log, so
                // the full token never reaches it.
                var loggedTokenExRequest = new TokenExDeleteRequest
                {
                    Token = MaskSensitiveData(token)
                };

                var loggedRequestJson = JsonConvert.SerializeObject(loggedTokenExRequest, jsonSerializerSettings);

                Logger?.LogDebug($"{LogPrefix}Request: {loggedRequestJson}");

                var responseJson = MakeRequest(TokenExConstants.Delete, JsonConvert.SerializeObject(tokenExRequest, jsonSerializerSettings));
                var response = JsonConvert.DeserializeObject<TokenExDeleteResponse>(responseJson);

                // Any response with Success false fails this check, whatever its Error holds.
                if (response == null || response.Success == false)
                {
                    throw new TokenizationException($"{LogPrefix}Delete failed");
                }

                Logger?.LogDebug($"{LogPrefix}Response: {responseJson}");
            }
            catch (Exception ex)
            {
                // This catch also wraps the TokenizationException thrown above and those from
                // MakeRequest, so callers get "Unexpected error" with the specific cause as the
                // inner exception.
                throw new TokenizationException($"{LogPrefix}Unexpected error", ex);
            }

            // Reached only when the reply reported success; every other outcome throws.
            return true;
        }

        public string Detokenize(string token)
        {
            string cardNumber;

            try
            {
                var tokenExRequest = new TokenExDetokenizeRequest()
                {
                    Token = token
                };

                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                };

                var loggedTokenExRequest = new TokenExDetokenizeRequest
                {
                    Token = MaskSensitiveData(token)
                };

                var loggedRequestJson = JsonConvert.SerializeObject(loggedTokenExRequest, jsonSerializerSettings);

                Logger?.LogDebug($"{LogPrefix}Request: {loggedRequestJson}");

                var responseJson = MakeRequest(TokenExConstants.Detokenize, JsonConvert.SerializeObject(tokenExRequest, jsonSerializerSettings));
                var response = JsonConvert.DeserializeObject<TokenExDetokenizeResponse>(responseJson);

                // Throws for a missing reply, or for a failed reply whose Error text contains the
                // token-does-not-exist code.
                if (response == null || (response.Success == false && response.Error.Contains(TokenExErrorCodes.TokenDoesNotExist)))
                {
                    throw new TokenizationException($"{LogPrefix}Detokenize failed");
                }

                // The real card number is copied out before Value is masked, because the same
                // response object is reused for the masked log entry.
                cardNumber = response.Value;
                response.Value = MaskSensitiveData(response.Value);

                var loggedResponseJson = JsonConvert.SerializeObject(response, jsonSerializerSettings);

                Logger?.LogDebug($"{LogPrefix}Response: {loggedResponseJson}");
            }
            catch (Exception ex)
            {
                // Wraps every failure, including the one thrown above, with the original as the
                // inner exception.
                throw new TokenizationException($"{LogPrefix}Unexpected error", ex);
            }

            return cardNumber;
        }

        public string Tokenize(string cardNumber)
        {
            string token;

            try
            {
                var tokenExRequest = new TokenExTokenizeRequest()
                {
                    Data = cardNumber
                };

                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                };

                var loggedTokenExRequest = new TokenExTokenizeRequest
                {
                    Data = MaskSensitiveData(cardNumber)
                };

                var loggedRequestJson = JsonConvert.SerializeObject(loggedTokenExRequest, jsonSerializerSettings);

                Logger?.LogDebug($"{LogPrefix}Request: {loggedRequestJson}");

                var responseJson = MakeRequest(TokenExConstants.Tokenize, JsonConvert.SerializeObject(tokenExRequest, jsonSerializerSettings));
                var response = JsonConvert.DeserializeObject<TokenExTokenizeResponse>(responseJson);

                // Throws for a missing reply, or for a failed reply whose Error text is non-empty.
                if (response == null || (response.Success == false && response.Error.Length > 0))
                {
                    throw new TokenizationException($"{LogPrefix}Tokenize failed");
                }

                // The token is copied before masking, because the response object is then reused
                // for the log entry.
                token = response.Token;
                response.Token = MaskSensitiveData(response.Token);

                var loggedResponseJson = JsonConvert.SerializeObject(response, jsonSerializerSettings);

                Logger?.LogDebug($"{LogPrefix}Response: {loggedResponseJson}");
            }
            catch (Exception ex)
            {
                throw new TokenizationException($"{LogPrefix}Unexpected error", ex);
            }

            return token;
        }

        /// <summary>
        /// Masks a value for logging, keeping at most its last four characters.
        /// </summary>
        private string MaskSensitiveData(string item)
        {
            // Length is kept: "4111111111111111" becomes "************1111", and "123" becomes
            // "***".
            return item.Length <= 4
                ? "".PadLeft(item.Length, '*')
                : item.Substring(item.Length - 4).PadLeft(item.Length, '*');
        }
    }
}
