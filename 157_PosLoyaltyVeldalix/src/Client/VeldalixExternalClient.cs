/*
 * Sends loyalty requests to a REST service over HTTP and turns the JSON replies into response
 * objects: balance lookup, transaction validation, claimed and unclaimed commit, and void. Each
 * public method builds a URL from the configured endpoint and passes it to one generic sender.
 * That sender serializes the payload, logs the request and response tagged with the order id
 * stored by SetOrderId, and runs the send through a retry policy. Both commit methods pass
 * resendOnTimeout false, so a timed-out commit is not sent again, while the other calls are
 * retried on timeout as well.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pos.Loyalty.Core;
using Polly;
using Pos.Loyalty.VELDALIX.Requests;
using Pos.Loyalty.VELDALIX.Responses;

namespace Pos.Loyalty.VELDALIX.Client
{
    public interface IVeldalixExternalClient
    {
        VeldalixIdentityResponse GetBalanceInquiry(VeldalixIdentityRequest request);
        VeldalixTransactionResponse ValidateTransaction(VeldalixValidateTransactionRequest request);
        VeldalixTransactionResponse CommitClaimedTransaction(VeldalixCommitClaimedTransactionRequest request);
        VeldalixTransactionResponse CommitUnclaimedTransaction(VeldalixCommitUnclaimedTransactionRequest request);
        VeldalixVoidTransactionResponse VoidTransaction(string transactionId);
        void SetOrderId(string orderId);
    }

    public class VeldalixExternalClient : IVeldalixExternalClient
    {
        /// <summary>
        /// Null-tolerant in the retry callback only; the sender calls it directly.
        /// </summary>
        private readonly ILoggerBase _logger;
        private readonly ISyncPolicy _policy;
        private readonly string _regionCode;
        private readonly VeldalixSettings _settings;
        /// <summary>
        /// Mutable state shared by every later call on this instance; until SetOrderId is called,
        /// log lines show empty brackets.
        /// </summary>
        private string _orderId;

        public VeldalixExternalClient(ILoggerBase logger, VeldalixSettings veldalixSettings, string regionCode, ISyncPolicy policy = null)
        {
            _logger = logger;
            _regionCode = regionCode;
            _settings = veldalixSettings;
            // When no policy is supplied, any exception but a commit's timeout is retried
            // MaxRetryAttempts times at a fixed RetryIntervalSeconds delay, e.g. 3 attempts at 2
            // seconds adds up to 6 seconds of waiting on top of the failed calls.
            _policy = policy ?? Policy.Handle<Exception>(e => !(e is TimeoutException)).WaitAndRetry(
                                    _settings.MaxRetryAttempts,
                                    i => TimeSpan.FromSeconds(_settings.RetryIntervalSeconds),
                                    (exception, timeSpan, retryCount, context) =>
                                    {
                                        // Only the inner exception's message is logged; an
                                        // exception without one logs just the attempt count.
                                        if (!string.IsNullOrEmpty(exception?.InnerException?.Message))
                                        {
                                            _logger?.LogError(exception?.InnerException?.Message);
                                        }

                                        // E.g. "Retry Attempt: 1/3" on the first retry when
                                        // MaxRetryAttempts is 3.
                                        _logger?.LogInformation($"Retry Attempt: {retryCount}/{_settings.MaxRetryAttempts}");
                                    });
        }

        public void SetOrderId(string orderId)
        {
            _orderId = orderId;
        }

        public VeldalixIdentityResponse GetBalanceInquiry(VeldalixIdentityRequest request)
        {
            var endpoint = FormatEndpoint(_settings.EndpointUrl) + "/identify";
            return SendRequestToExternal<VeldalixIdentityResponse, VeldalixIdentityRequest>(endpoint, request, HttpMethod.Post);
        }

        public VeldalixTransactionResponse ValidateTransaction(VeldalixValidateTransactionRequest request)
        {
            var endpoint = FormatEndpoint(_settings.EndpointUrl) + "/transaction/pos/validate/" + request.TransactionId;
            return SendRequestToExternal<VeldalixTransactionResponse, VeldalixValidateTransactionRequest>(endpoint, request, HttpMethod.Post);
        }

        public VeldalixTransactionResponse CommitClaimedTransaction(VeldalixCommitClaimedTransactionRequest request)
        {
            var endpoint = FormatEndpoint(_settings.EndpointUrl) + "/transaction/pos/" + request.TransactionId;
            return SendRequestToExternal<VeldalixTransactionResponse, VeldalixCommitClaimedTransactionRequest>(endpoint, request, HttpMethod.Put, resendOnTimeout: false);
        }

        public VeldalixTransactionResponse CommitUnclaimedTransaction(VeldalixCommitUnclaimedTransactionRequest request)
        {
            var endpoint = FormatEndpoint(_settings.EndpointUrl) + "/transaction/pos";
            return SendRequestToExternal<VeldalixTransactionResponse, VeldalixCommitUnclaimedTransactionRequest>(endpoint, request, HttpMethod.Post, resendOnTimeout: false);
        }

        public VeldalixVoidTransactionResponse VoidTransaction(string transactionId)
        {
            var endpoint = FormatEndpoint(_settings.EndpointUrl) + "/transaction/pos/" + transactionId + "/void";
            // No payload is sent, so the sender sends no body and logs the URL instead of JSON.
            return SendRequestToExternal<VeldalixVoidTransactionResponse, VeldalixVoidTransactionRequest>(endpoint, null, HttpMethod.Put);
        }

        private TResponse SendRequestToExternal<TResponse, TRequest>(string endPointUrl, TRequest payLoad, HttpMethod httpMethod, bool resendOnTimeout = true)
        {
            // Null properties are left out of the JSON rather than sent as null.
            var jsonSerializerSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            StringContent httpContent = null;
            string json = null;
            var requestTracing = "";

            if (payLoad != null)
            {
                json = JsonConvert.SerializeObject(payLoad, jsonSerializerSettings);
                // Braces are doubled, e.g. {"a":1} becomes {{"a":1}}, which composite format
                // strings read as literal braces.
                requestTracing = LoyaltyProviderHelper.PrettifyJson(json).Replace("{", "{{").Replace("}", "}}");

                httpContent = new StringContent(json, Encoding.UTF8, "application/json");
            }
            else
            {
                requestTracing = $"URL: {endPointUrl}";
            }

            _logger.LogInformation($"{typeof(TRequest).Name} - Request - [{_orderId}] \n{requestTracing}");

            using (var httpClient = new HttpClient())
            {
                // Headers are set per HttpClient, and a new client is created for each call.
                httpClient.DefaultRequestHeaders.Add("x-region", _regionCode);
                httpClient.DefaultRequestHeaders.Add("x-api-key", _settings.ApiKey);
                httpClient.DefaultRequestHeaders.Add("x-user-datetime", DateTime.Now.ToLongDateString());
                // Each attempt times out after 15 seconds, and a timeout counts as a retryable
                // exception, except for a commit, which the server may already have taken.
                httpClient.Timeout = new TimeSpan(hours: 0, minutes: 0, seconds: 15);

                Func<HttpResponseMessage> addItemsToOrder = () =>
                {
                    // The request message is rebuilt on each retry because a sent
                    // HttpRequestMessage cannot be sent again, and the content is rebuilt from the
                    // serialized JSON for each attempt.
                    var request = new HttpRequestMessage(httpMethod, endPointUrl) { Content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json") };
                    var uri = new Uri(endPointUrl);
                    Dns.GetHostAddresses(uri.Host);
                    _logger.LogInformation($"{typeof(TRequest).Name} - Request Host Lookup - [{_orderId}]");
                    try
                    {
                        // A timeout surfaces as TaskCanceledException, which the default policy
                        // retries when resendOnTimeout is true.
                        return httpClient.SendAsync(request).GetAwaiter().GetResult();
                    }
                    catch (TaskCanceledException e) when (!resendOnTimeout)
                    {
                        // The timed-out commit reaches the policy as a timeout, which it does not retry.
                        throw new TimeoutException(e.Message, e);
                    }
                };

                // HTTP error statuses do not throw from SendAsync, so they reach the status check
                // below without retries. If every attempt throws, the last exception propagates
                // out of this method.
                var response = _policy.Execute(addItemsToOrder);

                // The body is read and logged before the status check, so error replies are logged
                // too.
                string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                var responseTracing = LoyaltyProviderHelper.PrettifyJson(content).Replace("{", "{{").Replace("}", "}}");
                _logger.LogInformation($"{typeof(TRequest).Name} - Response - [{_orderId}] \n{responseTracing}");

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<TResponse>(content);
                }
                else
                {
                    // Any non-success status is read as an error body and rethrown with its
                    // message, so callers must catch VeldalixResponseException.
                    var errorResponse = JsonConvert.DeserializeObject<VeldalixTransactionErrorResponse>(content);
                    throw new Exceptions.VeldalixResponseException(errorResponse.Message, errorResponse);
                }
            }
        }

        /// <summary>
        /// The trailing-slash check reads the configured URL, not the argument; every caller passes
        /// that same URL. Only one slash is removed, so "…//" keeps one.
        /// </summary>
        private string FormatEndpoint(string endpoint)
        {
            if (_settings.EndpointUrl.EndsWith("/"))
            {
                return endpoint.Substring(0, endpoint.Length - 1);
            }
            return endpoint;
        }
    }
}
