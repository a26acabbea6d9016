/*
 * Sends the loyalty service calls over one RestSharp client. Each method builds a request from the
 * endpoint constants, attaches the shared API key query parameter, serializes the request object
 * as a JSON body for POSTs, executes it and returns the deserialized Data. A fresh GUID pairs the
 * request and response log lines of one call. Data can be null when the body does not deserialize;
 * GetCodeType substitutes a type-5 response for empty, non-JSON or API-key-notice bodies.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Serialization;
using Microsoft.Extensions.Logging;
using Pos.Utilities;
using Pos.Loyalty.Core;
using Pos.Loyalty.Relevant.Request;
using Pos.Loyalty.Relevant.Response;
using Pos.Loyalty.Relevant.Entity;

namespace Pos.Loyalty.Relevant
{
    public class RelevantLoyaltyProxy : IRelevantLoyaltyProxy
    {
        /// <summary>
        /// Created once by the factory and reused for every call.
        /// </summary>
        IRestClient _restClient;
        IRestRequestFactory _restRequestFactory;
        private readonly ILogger<RelevantLoyaltyProxy> _logger;
        /// <summary>
        /// Query-string parameter carrying the API key; the same instance is added to every
        /// request.
        /// </summary>
        Parameter _apiKey;
        public RelevantLoyaltyProxy(RelevantLoyaltyConnectionProperties connectionProperties,
            ILoyaltyRestClientFactory restClientFactory,
            IRestRequestFactory restRequestFactory, ILogger<RelevantLoyaltyProxy> logger)
        {
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
            _apiKey = new Parameter("apikey", connectionProperties.ApiKey, ParameterType.QueryString);
            _apiKey.Name = "apikey";
            _apiKey.Value = connectionProperties.ApiKey;
            _apiKey.Type = ParameterType.QueryString;
            _restClient = restClientFactory.CreateRestClient();
            _restRequestFactory = restRequestFactory;
        }

        /// <summary>
        /// POSTs the check and user code to the check-upload endpoint; the returned Data is null
        /// when the response body cannot be deserialized.
        /// </summary>
        public EarnRewardResponse EarnReward(EarnRewardRequest earnRewardRequest)
        {
            string endpoint = RelevantLoyaltyEndpoints.VersionOnePrefix + RelevantLoyaltyEndpoints.SingleCheckUpload;
            var request = _restRequestFactory.CreateRestRequest(endpoint, RestSharp.Method.POST);
            request.AddParameter(_apiKey);
            string payload = JsonConvert.SerializeObject(earnRewardRequest);
            request.AddParameter(ContentType.Json, payload, ParameterType.RequestBody);
            String pairId = Guid.NewGuid().ToString();
            // This call logs only the request. The second call logs only the response and stays
            // silent when Data is null.
            LogCommunicatingInfo("EarnReward", pairId, earnRewardRequest, null);
            IRestResponse<EarnRewardResponse> response = _restClient.Execute<EarnRewardResponse>(request);
            LogCommunicatingInfo("EarnReward", pairId, null, response.Data);
            return response.Data;
        }

        /// <summary>
        /// GETs the info endpoint with only the API key attached.
        /// </summary>
        public HealthCheckResponse HealthCheck()
        {
            string endpoint = RelevantLoyaltyEndpoints.VersionOnePrefix + RelevantLoyaltyEndpoints.HealthCheck;
            var request = _restRequestFactory.CreateRestRequest(endpoint, RestSharp.Method.GET);
            request.AddParameter(_apiKey);
            String pairId = Guid.NewGuid().ToString();
            LogCommunicatingInfo("HealthCheck", pairId, "Health check", null);
            IRestResponse<HealthCheckResponse> response = _restClient.Execute<HealthCheckResponse>(request);
            LogCommunicatingInfo("HealthCheck", pairId, null, response.Data);
            return response.Data;
        }

        /// <summary>
        /// One endpoint serves both redemption and reversal: callers pass request type "0" to
        /// redeem and "1" to reverse. The transaction id stays null on the first redemption of an
        /// order.
        /// </summary>
        public RedeemRewardResponse RedeemRewardCode(RelevantCheck check, string rewardCode, string requestType,
            int? transactionId = null)
        {
            RedeemRewardRequest request = new RedeemRewardRequest
            {
                Check = check,
                RewardCode = rewardCode,
                RequestType = requestType,
                TransactionId = transactionId
            };
            string endpoint = RelevantLoyaltyEndpoints.VersionOnePrefix + RelevantLoyaltyEndpoints.RedeemReward;
            var req = _restRequestFactory.CreateRestRequest(endpoint, RestSharp.Method.POST);
            req.AddParameter(_apiKey);
            string payload = JsonConvert.SerializeObject(request);
            req.AddParameter(ContentType.Json, payload, ParameterType.RequestBody);
            String pairId = Guid.NewGuid().ToString();
            LogCommunicatingInfo("RedeemRewardCode", pairId, request, null);
            IRestResponse<RedeemRewardResponse> response = _restClient.Execute<RedeemRewardResponse>(req);
            LogCommunicatingInfo("RedeemRewardCode", pairId, null, response.Data);
            return response.Data;
        }

        /// <summary>
        /// Returns type 5 on an empty body, a body that is not a JSON object, or an API-key notice.
        /// A notice with null Data gets a new response.
        /// </summary>
        public CodeTypeResponse GetCodeType(string barcode)
        {
            string endpoint = RelevantLoyaltyEndpoints.VersionOnePrefix + RelevantLoyaltyEndpoints.GetCodeType;
            var request = _restRequestFactory.CreateRestRequest(endpoint, RestSharp.Method.GET);
            request.AddParameter(_apiKey);
            String pairId = Guid.NewGuid().ToString();
            // Fills the {codeType} placeholder of the endpoint template with the scanned barcode.
            request.AddParameter("codeType", barcode, ParameterType.UrlSegment);
            LogCommunicatingInfo("GetCodeType", pairId, "Barcode:" + barcode, null);
            IRestResponse<CodeTypeResponse> response = _restClient.Execute<CodeTypeResponse>(request);
            LogCommunicatingInfo("GetCodeType", pairId, null, response.Data);
            if (string.IsNullOrEmpty(response.Content))
            {
                response.Data = new CodeTypeResponse();
                response.Data.CodeType = 5;
            }
            else
            {
                JObject res;
                try
                {
                    res = JObject.Parse(response.Content);
                }
                catch (JsonReaderException)
                {
                    response.Data = new CodeTypeResponse();
                    response.Data.CodeType = 5;
                    return response.Data;
                }
                // A JSON object without a notice, or with a notice that does not mention the API
                // key in any letter case, returns whatever RestSharp deserialized, which may be
                // null.
                if (res["notice"] != null)
                {
                    if(res["notice"].ToString().ToLower().Contains("apikey"))
                    {
                        if (response.Data == null)
                            response.Data = new CodeTypeResponse();
                        response.Data.CodeType = 5;
                    }
                }
            }
            return response.Data;
        }

        /// <summary>
        /// Serializes whichever side is non-null; passing both as null logs nothing.
        /// </summary>
        private void LogCommunicatingInfo(string apiCallName, string pairId, object reqtData, object respData)
        {
            if (reqtData != null)
            {
                string requestData = JsonConvert.SerializeObject(reqtData);
                _logger?.LogInformation($"Relevant API call '{apiCallName}' started, Pair id={pairId}. Request data - " + requestData);
            }
            if (respData != null)
            {
                string responseData = JsonConvert.SerializeObject(respData);
                _logger?.LogInformation($"Relevant API call '{apiCallName}' ended, Pair id={pairId}. Returned response - " + responseData);
            }
        }
    }
}
