/*
 * Sends JSON requests to the upgrade service and unwraps the responses for the provider classes.
 * Every request carries a correlation-id header and a bearer token fetched from the security token
 * provider, and it may carry a system id header. Bodies are serialized with Json.NET. Responses
 * pass through one chain of checks: 404 gives null, 401 clears the current token, any other
 * failure throws HttpClientException, and a success is read as a WebServiceResponse envelope whose
 * Data is converted to the requested type. HEAD requests share the send path but stop after the
 * status checks.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Syrator.AuthorizationService.Client;
using Syrator.WebServices.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Syrator.UpgradeService.Client
{
    public class JsonHttpClient
    {
        private HttpClient _httpClient;
        private readonly ILogger<JsonHttpClient> _logger;
        /// <summary>
        /// Header name under which each request carries the caller's correlation id. The same id
        /// appears in every log line written here.
        /// </summary>
        private const string SyratorCorrelationIdHeader = "Syrator-Correlation-ID";
        private ISecurityTokenProvider _securityTokenProvider;
        /// <summary>
        /// Header sent only when a non-empty system id is passed to a request method.
        /// </summary>
        private const string SystemIdHeader = "systemid";

        public JsonHttpClient(HttpClient httpClient, ILogger<JsonHttpClient> logger,
                              ISecurityTokenProvider securityTokenProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
        }

        /// <summary>
        /// Builds its own GET request instead of going through SendAsync, so it never attaches a
        /// body. A null or empty systemId leaves that header off.
        /// </summary>
        public async Task<TResponse> GetAsync<TResponse>(Guid correlationId,
                                                         string requestUri,
                                                         CancellationToken cancellationToken = default,
                                                         string systemId = null)
            where TResponse : class
        {
            var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
            request.Headers.Add(SyratorCorrelationIdHeader, correlationId.ToString());

            if (!String.IsNullOrEmpty(systemId))
            {
                request.Headers.Add(SystemIdHeader, systemId);
            }

            await SecureRequestAsync(request);

            HttpResponseMessage httpResponseMessage = await _httpClient.SendAsync(request, cancellationToken);

            return await HandleResponseAsync<TResponse>(correlationId, requestUri, httpResponseMessage);
        }

        public Task<TResponse> PostAsync<TContent, TResponse>(Guid correlationId,
                                                              string requestUri,
                                                              TContent payload,
                                                              CancellationToken cancellationToken = default,
                                                              string systemId = null)
            where TResponse : class
        {
            return SendAndReceiveAsync<TContent, TResponse>(correlationId, HttpMethod.Post, requestUri, payload, cancellationToken, systemId);
        }

        /// <summary>
        /// Unlike PostAsync, this method, DeleteAsync and HeadAsync give the cancellation token no
        /// default, so callers must pass one, as the providers do with CancellationToken.None.
        /// </summary>
        public Task<TResponse> PutAsync<TContent, TResponse>(Guid correlationId,
                                                             string requestUri,
                                                             TContent payload,
                                                             CancellationToken cancellationToken,
                                                             string systemId = null)
            where TResponse : class
        {
            return SendAndReceiveAsync<TContent, TResponse>(correlationId, HttpMethod.Put, requestUri, payload, cancellationToken, systemId);
        }

        /// <summary>
        /// A DELETE here may carry a JSON body. Passing null for payload sends none.
        /// </summary>
        public Task<TResponse> DeleteAsync<TContent, TResponse>(Guid correlationId,
                                                                string requestUri,
                                                                TContent payload,
                                                                CancellationToken cancellationToken,
                                                                string systemId = null)
            where TResponse : class
        {
            return SendAndReceiveAsync<TContent, TResponse>(correlationId, HttpMethod.Delete, requestUri, payload, cancellationToken, systemId);
        }

        /// <summary>
        /// Checks only the status code. There is no 404 shortcut, so a missing resource throws, and
        /// the body is never read.
        /// </summary>
        public async Task HeadAsync<TContent>(Guid correlationId,
                                        string requestUri,
                                        TContent payload,
                                        CancellationToken cancellationToken,
                                        string systemId = null)
        {
            var httpResponseMessage = await SendAsync(correlationId, HttpMethod.Head, requestUri, payload, cancellationToken, systemId);

            // A 401 clears the provider's current token before the failure below is thrown. Since
            // 401 is not a success code, it still throws.
            if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                _securityTokenProvider.ClearCurrentSecurityToken();
            }

            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                _logger.LogInformation($"Unable to complete {httpResponseMessage.RequestMessage.Method} request to {requestUri}." +
                                       $"Status: {httpResponseMessage.StatusCode} Reason: {httpResponseMessage.ReasonPhrase} for CorrelationId: {correlationId}");

                throw new HttpClientException(requestUri, httpResponseMessage);
            }
        }

        private async Task<TResponse> SendAndReceiveAsync<TContent, TResponse>(Guid correlationId,
                                                                              HttpMethod httpMethod,
                                                                              string requestUri,
                                                                              TContent payload,
                                                                              CancellationToken cancellationToken,
                                                                              string systemId = null)
            where TResponse : class
        {
            var response = await SendAsync(correlationId, httpMethod, requestUri, payload, cancellationToken, systemId);

            return await HandleResponseAsync<TResponse>(correlationId, requestUri, response);
        }

        /// <summary>
        /// Shared send path for POST, PUT, DELETE and HEAD. The payload is serialized as UTF-8 JSON
        /// with content type application/json only when it is not null, so a null payload, as in
        /// PingAsync, sends a request with no body.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync<TContent>(Guid correlationId,
                                                                    HttpMethod httpMethod,
                                                                    string requestUri,
                                                                    TContent payload,
                                                                    CancellationToken cancellationToken,
                                                                    string systemId = null)
        {
            var request = new HttpRequestMessage(httpMethod, requestUri);
            
            if (!String.IsNullOrEmpty(systemId))
            {
                request.Headers.Add(SystemIdHeader, systemId);
            }

            if (payload != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
            }

            request.Headers.Add(SyratorCorrelationIdHeader, correlationId.ToString());

            // Authorization is set last, just before sending. A token is requested from the
            // provider for every request instead of being stored on this client.
            await SecureRequestAsync(request);

            return await _httpClient.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// The checks run in a fixed order. 404 comes before the success test, so a missing
        /// resource returns null instead of throwing. 401 handling comes before the throw, so the
        /// token is cleared first. The content check comes before any parsing.
        /// </summary>
        private async Task<TResponse> HandleResponseAsync<TResponse>(Guid correlationId, string requestUri,
                                                                     HttpResponseMessage httpResponseMessage)
            where TResponse : class
        {
            // Callers must treat null as not found. For list types such as List<BmsStatusRow>,
            // this means null, not an empty list.
            if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
            {
                _logger.LogInformation($"Unable to complete {httpResponseMessage.RequestMessage.Method} request to {requestUri}." +
                                       $"Status: {httpResponseMessage.StatusCode} Reason: {httpResponseMessage.ReasonPhrase} for CorrelationId: {correlationId}");
                return null;
            }
            
            if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                _securityTokenProvider.ClearCurrentSecurityToken();
            }

            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                _logger.LogInformation($"Unable to complete {httpResponseMessage.RequestMessage.Method} request to {requestUri}." +
                                       $"Status: {httpResponseMessage.StatusCode} Reason: {httpResponseMessage.ReasonPhrase} for CorrelationId: {correlationId}");

                throw new HttpClientException(requestUri, httpResponseMessage);
            }

            if (httpResponseMessage.Content == null)
            {
                _logger.LogInformation($"No content on response for request {requestUri}, CorrelationId {correlationId}");
                throw new HttpClientException("No content on response. See inner exception for details.", 
                    new HttpClientException(requestUri, httpResponseMessage));
            }

            // Matched by the simple type name only, so any type named ContentLess gets null after
            // a successful status, without the body being read or parsed.
            if (typeof(TResponse).Name == "ContentLess")
            {
                return null;
            }

            // The body is expected to be a WebServiceResponse envelope, with the wanted object in
            // its Data property.
            WebServiceResponse response = JsonConvert.DeserializeObject<WebServiceResponse>(
                await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false));

            // A successful envelope with no Data is treated as an error, raised as
            // InvalidOperationException rather than HttpClientException.
            if (response.Data == null)
            {
                _logger.LogInformation($"No data in content on response {response} for request {requestUri}, CorrelationId {correlationId}");
                throw new InvalidOperationException("No data in content on response " + response);
            }

            // The cast expects Data to hold a Json.NET token. ToObject then maps it onto
            // TResponse, for example a JArray onto List<BmsStatusRow>.
            return ((JToken)response.Data).ToObject<TResponse>();
        }

        /// <summary>
        /// Replaces any Authorization header with the Bearer scheme and the string the token
        /// provider returns.
        /// </summary>
        private async Task SecureRequestAsync(HttpRequestMessage request)
        {
            request.Headers.Authorization =
                new AuthenticationHeaderValue(
                    "Bearer",
                    await _securityTokenProvider.GetSecurityTokenStringAsync().ConfigureAwait(false));
        }
    }
}
