/*
 * Posts Givex loyalty requests as JSON and deserializes the reply into the matching typed
 * response, trying each configured URI in list order. All eight public operations go through one
 * generic sender. If writing the request fails, the next URI is tried. If reading the response
 * fails, points- or amount-reversible requests first post a reversal to the same URI and get a
 * fresh transaction id before the next URI is tried, which changes the caller's request object.
 * The sender returns the default value when no URI answers, the response stream is null, or the
 * reversal's response fails.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Loyalty.Givex.Request;
using Pos.Loyalty.Givex.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Pos.Loyalty.Givex {
    public class GivexLoyaltyJsonRpcProxy : IGivexLoyaltyProxy {
        private readonly ILogger<GivexLoyaltyJsonRpcProxy> _logger;
        /// <summary>
        /// Tried in list order; an empty list makes every call return the default value without any
        /// network traffic.
        /// </summary>
        private readonly List<Uri> _uris;

        public GivexLoyaltyJsonRpcProxy(ILogger<GivexLoyaltyJsonRpcProxy> log, List<Uri> uris) {
            _logger = log;
            _uris = uris;
        }


        public BalanceResponse Balance(BalanceRequest request) {
            return SendRequestToGivex<BalanceRequest, BalanceResponse>(request);
        }

        public CashBackRedemptionResponse CashBackRedemption(CashBackRedemptionRequest request) {
            return SendRequestToGivex<CashBackRedemptionRequest, CashBackRedemptionResponse>(request);
        }

        public IssuePointsResponse IssuePoints(IssuePointsRequest request) {
            return SendRequestToGivex<IssuePointsRequest, IssuePointsResponse>(request);
        }

        public MemberRegistrationResponse MemberRegistration(MemberRegistrationRequest request) {
            return SendRequestToGivex<MemberRegistrationRequest, MemberRegistrationResponse>(request);
        }

        public MerchandiseCreditResponse MerchandiseCredit(MerchandiseCreditRequest request) {
            return SendRequestToGivex<MerchandiseCreditRequest, MerchandiseCreditResponse>(request);
        }

        public PointsCancelResponse PointsCancel(PointsCancelRequest request) {
            return SendRequestToGivex<PointsCancelRequest, PointsCancelResponse>(request);
        }

        public PointsReductionResponse PointsReduction(PointsReductionRequest request) {
            return SendRequestToGivex<PointsReductionRequest, PointsReductionResponse>(request);
        }

        public RedeemRewardsResponse RedeemRewards(RedeemRewardsRequest request) {
            return SendRequestToGivex<RedeemRewardsRequest, RedeemRewardsResponse>(request);
        }


        /// <summary>
        /// Replaces every occurrence of the secret, so a secret "abc" turns {"p":"abc"} into
        /// {"p":"****"}. A null json or an empty secret returns the input unchanged.
        /// </summary>
        private static string MaskSecret(string json, string secret) {
            return string.IsNullOrEmpty(secret) || json == null ? json : json.Replace(secret, "****");
        }

        private TResponse SendRequestToGivex<TRequest, TResponse>(TRequest request)
            where TRequest : GivexLoyaltyRequest where TResponse : GivexLoyaltyResponse {
            foreach (var uri in _uris)
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
                httpWebRequest.Accept = "application/json";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // Only reversible requests get 15000 ms; all others keep the HttpWebRequest
                // default timeout of 100 seconds.
                if (request is IPointsReversibleRequest || request is IAmountReversibleRequest)
                    httpWebRequest.Timeout = (int)TimeSpan.FromSeconds(15).TotalMilliseconds;


                var json = JsonConvert.SerializeObject(request);
                _logger.LogInformation($"GIVEX Request: {MaskSecret(json, request.Password)}");

                // Encoder with no byte-order mark.
                var encoder = new UTF8Encoding(false);
                var bytes = encoder.GetBytes(json);
                try
                {
                    using (Stream newStream = httpWebRequest.GetRequestStream())
                    {
                        newStream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (WebException e)
                {
                    // The request may not have reached the server, so no reversal is sent before
                    // moving on.
                    _logger.LogError(e, $"GIVEX: Error sending request ({e.Status})");

                    continue;
                }

                try
                {
                    using (var httpResponse = httpWebRequest.GetResponse())
                    using (var responseStream = httpResponse.GetResponseStream())
                    {
                        // Returns straight away with no fail-over to the remaining URIs.
                        if (responseStream == null)
                            return default(TResponse);

                        json = new StreamReader(responseStream).ReadToEnd();
                        // Unlike the request log, the response is logged unmasked.
                        _logger.LogInformation($"GIVEX Response: {json}");
                        return JsonConvert.DeserializeObject<TResponse>(json);
                    }
                }
                catch (WebException e)
                {
                    _logger.LogError(e, "GIVEX: Error receiving response");

                    var pointReverse = request as IPointsReversibleRequest;
                    var amountReverse = request as IAmountReversibleRequest;

                    // Non-reversible requests move on to the next URI with the same transaction
                    // id.
                    if (pointReverse == null && amountReverse == null)
                        continue;

                    // A request implementing both interfaces is reversed as points. For example, a
                    // points-reversible request sends PointsReversalRequest with its Amount, Units
                    // and Points.
                    var reversal = pointReverse == null
                        ? new ReversalRequest(request.TransactionId, request.UserId, request.Password,
                            request.GivexNumber, amountReverse.Amount)
                        : new PointsReversalRequest(request.TransactionId, request.UserId, request.Password,
                            request.GivexNumber, pointReverse.Amount, pointReverse.Units, pointReverse.Points);
                    json = JsonConvert.SerializeObject(reversal);
                    _logger.LogInformation($"GIVEX: Send reversal transaction {MaskSecret(json, request.Password)}");

                    // A fresh HttpWebRequest is needed because one instance cannot be sent twice.
                    // This one keeps the default timeout even for reversible requests.
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
                    httpWebRequest.Accept = "application/json";
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    bytes = new UTF8Encoding(false).GetBytes(JsonConvert.SerializeObject(reversal));
                    using (var newStream = httpWebRequest.GetRequestStream())
                    {
                        newStream.Write(bytes, 0, bytes.Length);
                    }

                    try
                    {
                        using (var httpResponse = httpWebRequest.GetResponse())
                        using (var responseStream = httpResponse.GetResponseStream())
                        {
                            // The body is read and discarded, so the reversal's result is never
                            // checked.
                            if (responseStream != null)
                                new StreamReader(responseStream).ReadToEnd();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The outcome of the reversal is unknown, so the request is not retried
                        // elsewhere.
                        _logger.LogError(ex, "GIVEX: Error receiving reversal response");
                        return default(TResponse);
                    }

                    // Reached only after the reversal got a response.
                    _logger.LogInformation("GIVEX: Fail-over to alternative URL");

                    // A new 32-hex-digit id ("N" format) keeps the retry on the next URI from
                    // reusing the reversed transaction's id.
                    request.TransactionId = Guid.NewGuid().ToString("N");
                }
            }

            // Reached when every URI failed or the list is empty.
            return default(TResponse);
        }

    }
}
