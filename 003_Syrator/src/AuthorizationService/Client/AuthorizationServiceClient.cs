/*
 * Wraps the authorization service's JSON HTTP API: authenticating a client, plus creating,
 * reading, listing, updating and deleting authorization records and fetching a client's public
 * key. Each public operation builds a request with CreateRequest and sends it through
 * SendRequestAsync, which applies a per-request timeout. The response is then either checked by
 * status code directly or passed to ProcessResponseAsync, which turns 401, empty, non-JSON or
 * non-200 responses into exceptions and otherwise returns the parsed JSON along with the raw text.
 * Results are read from the "data" token. All shared state is the readonly fields set once in the
 * constructor.
 */
using Syrator.AuthorizationService.Client.Contracts;
using Syrator.Utilities.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Implements a typed client for the authorization service.
    /// </summary>
    public class AuthorizationServiceClient : IAuthorizationServiceClient
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationServiceClient"/> class.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="options">The options.</param>
        /// <param name="logger">The logger.</param>
        /// <exception cref="ArgumentNullException">An argument is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Invalid options.</exception>
        public AuthorizationServiceClient(
            HttpClient httpClient,
            IOptions<AuthorizationServiceClientOptions> options,
            ILogger<AuthorizationServiceClient> logger)
        {
            // The HttpClient and logger are null-checked individually, but the options are
            // rejected as a whole with ArgumentException.
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            var o = options.Value;
            // Options are rejected when Value is null, the base URL is blank, or the timeout is
            // zero or negative; for example, a RequestTimeout of TimeSpan.Zero fails here rather
            // than cancelling every request immediately.
            if (o == null ||
                string.IsNullOrWhiteSpace(o.ServiceBaseUrl) ||
                o.RequestTimeout <= TimeSpan.Zero)
            {
                throw new ArgumentException("Invalid 'options' argument.");
            }
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // CreateRequest joins URLs by plain string concatenation, so the base needs a trailing
            // slash: a base ending in "api" plus "v1/authenticate" would give
            // "apiv1/authenticate", while "api/" gives "api/v1/authenticate".
            _serviceBaseUrl = o.ServiceBaseUrl.EndsWith("/") ?
                o.ServiceBaseUrl :
                o.ServiceBaseUrl + "/";
            _requestTimeout = o.RequestTimeout;

            // Only request bodies are serialized with these settings, so a property such as
            // ClientId is sent as "clientId". Responses are read with ToObject, which does not use
            // these settings.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
        }

        #endregion

        #region Constants

        // Well-known authorization service endpoints
        private const string AuthorizationRecordsPath = "v1/authorizationRecords";

        // Miscellaneous error messages
        private const string MissingDataToken = "'data' token missing from response.";
        /// <summary>
        /// This text serves both as the log message and as the exception message when a response
        /// body cannot be parsed.
        /// </summary>
        private const string ResponseParseFailure = "Failed to parse response.";

        #endregion

        #region AuthenticateAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.AuthenticateAsync(string, string)"/>
        /// <exception cref="ArgumentNullException">'clientId' or 'password' is <c>null</c> or whitespace.</exception>
        public async Task<AuthenticationResult> AuthenticateAsync(
            string clientId,
            string password)
        {
            Guard.StringNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringNotNullOrWhitespace(password, nameof(password));

            // The authenticate path is passed with no bearer token, because credentials travel in
            // a Basic header set on the next line instead.
            var request = CreateRequest(HttpMethod.Post, "v1/authenticate");
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", CreateBasicAuthorizationHeaderValue(clientId, password));
            // The status code is not checked here; ProcessResponseAsync raises
            // AuthenticationException on 401 and AuthorizationServiceClientException on any other
            // non-200 status.
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            JObject responseJson;
            string responseContent;
            try
            {
                (responseJson, responseContent) = await ProcessResponseAsync(response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The client ID is attached to the exception's Data (the password is not), and the
                // bare throw rethrows the exception with its original stack trace.
                ex.Data["clientId"] = clientId;
                throw;
            }
            // SelectToken returns null for a missing path and the ?. operator carries that null
            // through, so a missing token and a JSON null token both end up in the
            // AuthenticationException below, which carries the raw body in Data.
            var token = responseJson.SelectToken("data.token")?.ToObject<string>();
            if (token is null)
            {
                var ex = new AuthenticationException("No token in response."); ex.Data["content"] = responseContent; throw ex;
            }
            // ToObject<byte[]> decodes a JSON string as Base64. An empty array is treated the same
            // as a missing one, so both key parts must be present and non-empty.
            var publicKeyExponent = responseJson.SelectToken("data.publicKey.exponent")?.ToObject<byte[]>();
            var publicKeyModulus = responseJson.SelectToken("data.publicKey.modulus")?.ToObject<byte[]>();
            if (publicKeyExponent is null || publicKeyExponent.Length == 0 ||
                publicKeyModulus is null || publicKeyModulus.Length == 0)
            {
                var ex = new AuthenticationException("No public key in response."); ex.Data["content"] = responseContent; throw ex;
            }
            return new AuthenticationResult { PublicKey = new RsaPublicKey { Exponent = publicKeyExponent, Modulus = publicKeyModulus }, SecurityToken = token };
        }

        /// <summary>
        /// Builds the Basic credential by Base64-encoding "clientId:password" as ASCII bytes; for
        /// example, client "a" and password "b" give "a:b", the bytes 61 3A 62, and the value
        /// "YTpi".
        /// </summary>
        private string CreateBasicAuthorizationHeaderValue(string clientId, string password)
        {
            var requestToken = clientId + ":" + password;

            var requestTokenBytes = Encoding.ASCII.GetBytes(requestToken);
            return Convert.ToBase64String(requestTokenBytes);
        }

        #endregion

        #region CreateClientIdentityAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.CreateClientIdentityAsync(ClientIdentity, string)"/>
        /// <exception cref="ArgumentNullException">'identity' or 'token' is <c>null</c> or whitespace.</exception>
        /// <exception cref="InvalidOperationException">The authorization record contains invalid values.</exception>
        public async Task CreateClientIdentityAsync(
            ClientIdentity identity,
            string token)
        {
            Guard.ArgumentNotNull(identity, nameof(identity));
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            var body = JsonConvert.SerializeObject(identity, _serializerSettings);
            var request = CreateRequest(HttpMethod.Post, AuthorizationRecordsPath, token, body);
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            // Creation succeeds only on 201 Created. A 400 carries validation messages, and every
            // other status, including 401 and 200, becomes a generic
            // AuthorizationServiceClientException. ProcessResponseAsync is not used on this path.
            switch (response.StatusCode)
            {
                case HttpStatusCode.Created:
                    break;
                case HttpStatusCode.BadRequest:
                    var ex = await CreateValidationExceptionFromResponseAsync(response).ConfigureAwait(false);
                    throw ex;
                default:
                    throw await CreateExceptionFromResponseAsync("Error creating client identity.", response).ConfigureAwait(false);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Starts from the caller's message and appends the body's top-level "message" string on a
        /// new line, for example "Error deleting client identity." followed by the service's text.
        /// Any read or parse failure is logged and swallowed so that the base message is still
        /// returned.
        /// </summary>
        private async Task<AuthorizationServiceClientException>
            CreateExceptionFromResponseAsync(string message, HttpResponseMessage response)
        {
            if (response.Content != null)
            {
                try
                {
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var contentJson = JObject.Parse(content);
                    var errorMessage = (string)contentJson.SelectToken("message");
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        message += Environment.NewLine + errorMessage;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ResponseParseFailure);
                }
            }

            return new AuthorizationServiceClientException(message);
        }

        /// <summary>
        /// Collects a fixed first line plus each string in "data.validationErrors", joined by
        /// newlines; for example, ["name required"] yields "Invalid client identity." then "name
        /// required". If the token is missing or is not an array, only the first line remains, and
        /// parse failures are logged. The method ends by throwing the combined exception itself.
        /// </summary>
        private async Task<AuthorizationServiceClientException> CreateValidationExceptionFromResponseAsync(HttpResponseMessage response)
        {
            var errorMessages = new List<string> { "Invalid client identity." };
            if (response.Content != null)
            {
                try
                {
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var responseData = JObject.Parse(content).SelectToken("data.validationErrors") as JArray;
                    if (responseData != null)
                        errorMessages.AddRange(responseData.Select(i => (string)i));
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ResponseParseFailure);
                }
            }
            throw new AuthorizationServiceClientException(string.Join(Environment.NewLine, errorMessages));
        }

        /// <summary>
        /// The relative path or query is appended to the slash-terminated base URL. A null or empty
        /// token adds no Authorization header, and a null body sends no content; any other body is
        /// sent as UTF-8 application/json.
        /// </summary>
        private HttpRequestMessage CreateRequest(
            HttpMethod method,
            string requestUri,
            string authorizationToken = null,
            string jsonContent = null)
        {
            var url = _serviceBaseUrl + requestUri;

            var request = new HttpRequestMessage(method, url);
            if (!string.IsNullOrEmpty(authorizationToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authorizationToken);
            }
            if (jsonContent != null)
            {
                request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            }

            return request;
        }

        private async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request)
        {
            // Each request gets its own timeout token. The exception filter converts a
            // cancellation into TimeoutException only when this token has fired; any other
            // OperationCanceledException propagates unchanged.
            var cancellationToken = new CancellationTokenSource(_requestTimeout).Token;
            try
            {
                // Non-success status codes do not throw here; every caller inspects the status
                // itself or through ProcessResponseAsync.
                var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);

                return response;
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                throw new TimeoutException();
            }
        }

        #endregion

        #region DeleteClientIdentityAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.DeleteClientIdentityAsync(string, string)"/>
        /// <exception cref="ArgumentNullException">'clientId' or 'token' is <c>null</c> or whitespace.</exception>
        public async Task DeleteClientIdentityAsync(
            string clientId,
            string token)
        {
            Guard.StringNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            // The record is addressed as "v1/authorizationRecords/{clientId}", the same form used
            // by the get and update operations.
            var uriPath = AuthorizationRecordsPath + "/" + clientId;
            var request = CreateRequest(HttpMethod.Delete, uriPath, token);
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            // Both 200 and 404 count as success, so deleting a record that does not exist
            // completes without error. Any other status is turned into an exception, using the
            // service's message when it has one.
            if (response.StatusCode == HttpStatusCode.OK ||
                response.StatusCode == HttpStatusCode.NotFound)
            {
                return;
            }
            throw await CreateExceptionFromResponseAsync("Error deleting client identity.", response).ConfigureAwait(false);
        }

        #endregion

        #region GetClientIdentitiesAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.GetClientIdentitiesAsync(string)"/>
        /// <exception cref="ArgumentException">'token' is <c>null</c> or whitespace.</exception>
        public async Task<IList<ClientIdentity>> GetClientIdentitiesAsync(
            string token)
        {
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            // Pagination loop: the first request has no paginationToken. Each page's
            // PaginationToken drives the next request, and the loop stops when a page returns
            // null. For example, if the service returns 500 records per page, 1200 records take
            // three requests.
            string paginationToken = null;
            var requestPathAndQuery = AuthorizationRecordsPath + "?maxResults=500";
            var clientIdentities = new List<ClientIdentity>();
            do
            {
                var requestUri = requestPathAndQuery;
                if (paginationToken != null)
                {
                    // The token is escaped with EscapeDataString because it is placed in a query
                    // string and may contain reserved characters.
                    requestUri += "&paginationToken=" + Uri.EscapeDataString(paginationToken);
                }
                var request = CreateRequest(HttpMethod.Get, requestUri, token);
                var response = await SendRequestAsync(request).ConfigureAwait(false);
                (JObject responseJson, string responseContent) = await ProcessResponseAsync(response).ConfigureAwait(false);
                // A 200 response whose JSON lacks "data" is treated as an error rather than as an
                // empty page.
                var data = responseJson.SelectToken("data");
                if (data == null)
                {
                    throw new AuthorizationServiceClientException(MissingDataToken);
                }

                var page = data.ToObject<ClientIdentityPage>();
                paginationToken = page.PaginationToken;
                clientIdentities.AddRange(page.Records);
            } while (paginationToken != null);

            return clientIdentities;
        }

        #endregion

        #region GetClientIdentityAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.GetClientIdentityAsync(string, string)"/>
        /// <exception cref="ArgumentException">'clientId' or 'token' is <c>null</c> or whitespace.</exception>
        public async Task<ClientIdentity> GetClientIdentityAsync(
            string clientId,
            string token)
        {
            Guard.StringNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            var uriPath = AuthorizationRecordsPath + "/" + clientId;
            var request = CreateRequest(HttpMethod.Get, uriPath, token);
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            // The 404 check must come before ProcessResponseAsync, which would otherwise throw for
            // any non-200 status; a missing record yields null, as the interface documents.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            (JObject responseJson, string responseContent) = await ProcessResponseAsync(response).ConfigureAwait(false);
            var data = responseJson.SelectToken("data");
            if (data == null)
            {
                throw new AuthorizationServiceClientException(MissingDataToken);
            }

            return data.ToObject<ClientIdentity>();
        }

        #endregion

        #region GetPublicKeyAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.GetPublicKeyAsync(string, string)"/>
        /// <exception cref="ArgumentNullException">'clientId' or 'token' is <c>null</c> or whitespace.</exception>
        public async Task<RsaPublicKey> GetPublicKeyAsync(
            string clientId,
            string token)
        {
            Guard.StringNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            // Unlike the single-record lookup, a 404 here is not special-cased: it goes through
            // ProcessResponseAsync and surfaces as AuthorizationServiceClientException with the
            // status in Data.
            var uriPath = AuthorizationRecordsPath + "/" + clientId + "/publicKey";
            var request = CreateRequest(HttpMethod.Get, uriPath, token);
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            (JObject responseJson, string responseContent) = await ProcessResponseAsync(response).ConfigureAwait(false);
            // Here the key parts sit directly under "data", whereas the authenticate response
            // nests them under "data.publicKey". Empty arrays are treated the same as missing
            // ones.
            var publicKeyExponent = responseJson.SelectToken("data.exponent")?.ToObject<byte[]>();
            var publicKeyModulus = responseJson.SelectToken("data.modulus")?.ToObject<byte[]>();

            if (publicKeyExponent is null || publicKeyExponent.Length == 0 ||
                publicKeyModulus is null || publicKeyModulus.Length == 0)
            {
                 var ex = new AuthenticationException("Missing tokens in response."); ex.Data["content"] = responseContent; throw ex;
            }
            return new RsaPublicKey { Exponent = publicKeyExponent, Modulus = publicKeyModulus };
        }

        #endregion

        #region ProcessResponseAsync

        /// <summary>
        /// The checks run in a fixed order: 401 first, without reading the body; then an empty
        /// body; then JSON parsing; then the status code. Because of this order, a non-200 response
        /// with a non-JSON body reports a parse failure, not the error status. Each exception
        /// except the 401 one records httpStatusCode in Data.
        /// </summary>
        public async Task<(JObject responseJson, string content)> ProcessResponseAsync(HttpResponseMessage response)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new AuthenticationException("Authentication failed.");
            }

            string content = null;
            if (response.Content != null)
            {
                content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }

            if (string.IsNullOrEmpty(content))
            {
                throw new AuthorizationServiceClientException("Empty response received from authorization service.")
                    { Data = { ["httpStatusCode"] = response.StatusCode } };
            }

            JObject responseJson = null;
            try
            {
                responseJson = JObject.Parse(content);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ResponseParseFailure);
                throw new AuthorizationServiceClientException(ResponseParseFailure, ex)
                    { Data = { ["httpStatusCode"] = response.StatusCode } };
            }

            // Any status other than 200, including 201, is treated as an error once the body has
            // parsed; the top-level "message", if present, is copied into Data.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                var exceptionToThrow = new AuthorizationServiceClientException("Error received from authorization service.")
                    { Data = { ["httpStatusCode"] = response.StatusCode } };
                if (responseJson["message"] != null)
                {
                    exceptionToThrow.Data["message"] = responseJson["message"].ToObject<string>();
                }
                throw exceptionToThrow;
            }
            return (responseJson, content);
        }

        #endregion

        #region UpdateClientIdentityAsync

        /// <inheritdoc cref="IAuthorizationServiceClient.UpdateClientIdentityAsync(ClientIdentity, string)"/>
        /// <exception cref="ArgumentNullException">'identity' or 'token' is <c>null</c> or whitespace.</exception>
        /// <exception cref="InvalidOperationException">The authorization record contains invalid values.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        public async Task UpdateClientIdentityAsync(
            ClientIdentity identity,
            string token)
        {            
            Guard.ArgumentNotNull(identity, nameof(identity));
            Guard.StringNotNullOrWhitespace(token, nameof(token));

            // The body uses the same camelCase settings as creation, and the record URL is taken
            // from identity.ClientId.
            var body = JsonConvert.SerializeObject(identity, _serializerSettings);
            var uriPath = AuthorizationRecordsPath + "/" + identity.ClientId;
            var request = CreateRequest(HttpMethod.Put, uriPath, token, body);
            var response = await SendRequestAsync(request).ConfigureAwait(false);
            // Updating succeeds only on 200 OK, whereas creation expects 201. A 400 is reported
            // with validation messages, and every other status with the generic message.
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    break;
                case HttpStatusCode.BadRequest:
                    var ex = await CreateValidationExceptionFromResponseAsync(response).ConfigureAwait(false);
                    throw ex;
                default:
                    throw await CreateExceptionFromResponseAsync("Error updating client identity.", response).ConfigureAwait(false);
            }
        }

        #endregion

        #region Instance fields

        /// <summary>
        /// AddAuthorizationServiceClient registers this HttpClient as a singleton, and these
        /// readonly fields are set once in the constructor and shared by every call.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly ILogger<AuthorizationServiceClient> _logger;
        private readonly TimeSpan _requestTimeout;
        private readonly string _serviceBaseUrl;
        private readonly JsonSerializerSettings _serializerSettings;

        #endregion
    }
}
