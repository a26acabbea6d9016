/*
 * Delivers an event payload as a JSON body to a configured HTTP endpoint. The constructor copies
 * the settings into readonly fields, so later edits to the settings object have no effect. It also
 * logs a copy of the settings with the key masked. Each SendEvent builds its own HttpClient, picks
 * the verb, and sends through a Polly retry policy. The call blocks until a response arrives or
 * all attempts fail. Every failure is logged at debug level and swallowed.
 */
using Syrator.Integration.OrderEvents.Interfaces;
using Microsoft.Extensions.Logging;
using Polly;
using System;
using System.Net.Http;
using System.Text;

namespace Syrator.Integration.OrderEvents.Generic
{
    public class RestTransporter : IGenericIntegration
    {
        private readonly ILogger _logger;
        private readonly string _apiKey;
        private readonly OrderStatusEventHttpVerb _httpVerb;
        private readonly int _timeoutInSeconds;
        private readonly int _numberOfRetries;
        private readonly string _endpoint;

        public RestTransporter(ILogger logger, GenericRestSettings settings)
        {
            _logger = logger;
            _logger?.LogDebug("RestTransporter initialized:\n" + WithoutSecrets(settings).SerializePrettify());

            _apiKey = settings.APIKey;
            _httpVerb = settings.HttpVerb;
            _timeoutInSeconds = settings.TimeoutInSeconds;
            _numberOfRetries = settings.NumberOfRetries;
            _endpoint = settings.Endpoint;
        }

        /// <summary>
        /// Builds a copy for logging so the real key never reaches the log. A null or empty key is
        /// kept as is, which shows whether one was configured; any other key becomes "***".
        /// </summary>
        private static GenericRestSettings WithoutSecrets(GenericRestSettings settings)
        {
            return new GenericRestSettings
            {
                Protocol = settings.Protocol,
                Format = settings.Format,
                Type = settings.Type,
                SupportedEvents = settings.SupportedEvents,
                Endpoint = settings.Endpoint,
                HttpVerb = settings.HttpVerb,
                APIKey = string.IsNullOrEmpty(settings.APIKey) ? settings.APIKey : "***",
                TimeoutInSeconds = settings.TimeoutInSeconds,
                NumberOfRetries = settings.NumberOfRetries
            };
        }

        public void SendEvent(string payload)
        {
            HttpClient httpClient = null;
            try
            {
                StringContent Req_content = new StringContent(payload, Encoding.UTF8, "application/json");
                // A new client per call is disposed in finally, so no connection state carries
                // over between events.
                httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("accept", "*/*");

                // The header is skipped for a null, empty or whitespace-only key, so the endpoint
                // then gets no ApiKey header at all.
                if (!string.IsNullOrWhiteSpace(_apiKey))
                {
                    httpClient.DefaultRequestHeaders.Add("ApiKey", _apiKey);
                }

                HttpMethod method;
                switch (_httpVerb)
                {
                    case OrderStatusEventHttpVerb.HttpPost:
                        method = HttpMethod.Post;
                        break;
                    case OrderStatusEventHttpVerb.HttpPut:
                        method = HttpMethod.Put;
                        break;
                    case OrderStatusEventHttpVerb.HttpGet:
                        method = HttpMethod.Get;
                        break;
                    default:
                        // An enum value outside the three cases throws here, before any request.
                        // The exception lands in the catch below and the event is dropped.
                        throw new NotImplementedException($"No implementation for {_httpVerb}");
                }

                // The HttpClient.Timeout setter rejects zero or negative spans, so a timeout
                // setting of 0 makes it throw here and the event is logged and dropped. The
                // timeout applies to each attempt separately.
                httpClient.Timeout = new TimeSpan(0, 0, _timeoutInSeconds);

                // This request is used only for the debug log; each attempt below sends its own
                // message.
                var httpRequest = new HttpRequestMessage(method, _endpoint)
                {
                    Content = Req_content
                };

                _logger?.LogDebug($"{nameof(RestTransporter)}: Sending Request:\n{httpRequest}\nContent:\n{httpRequest.Content.ReadAsStringAsync().GetAwaiter().GetResult()}");

                // Only HttpRequestException triggers a retry, waiting 2^n seconds before retry n.
                // With 3 retries the waits are 2, 4 and 8 seconds, so up to 4 sends and 14 seconds
                // of waiting. A timeout surfaces as a cancellation rather than
                // HttpRequestException, so it is not retried.
                var response = Policy
                    .Handle<HttpRequestException>()
                    .WaitAndRetry(_numberOfRetries, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                    .Execute(() =>
                    {
                        // An HttpRequestMessage can be sent only once, so each retry needs a fresh
                        // message and content.
                        var attemptRequest = new HttpRequestMessage(method, _endpoint)
                        {
                            Content = new StringContent(payload, Encoding.UTF8, "application/json")
                        };
                        return httpClient.SendAsync(attemptRequest).GetAwaiter().GetResult();
                    })
                    .EnsureSuccessStatusCode();

                _logger?.LogDebug($"{nameof(RestTransporter)}: Response {response.StatusCode} received");
            }
            catch (Exception ex)
            {
                _logger?.LogDebug($"{nameof(RestTransporter)}: Exception: {ex}");
            }
            finally
            {
                httpClient?.Dispose();
            }

        }
    }
}
