/*
 * Sends FENVIVIA loyalty requests through a SOAP gateway client and turns each reply into a status
 * plus balance and promotion data. The inquiry and transaction methods go through Exchange, while
 * voids call Send directly. Send serializes the request, runs ProcessMessage under the retry
 * policy and deserializes the answer. GetStatus classifies the reply, throwing when the engine
 * answers offline, and ToBalancePromotionData maps accounts, segments, print messages and
 * promotions onto the POS response. The endpoint is the only mutable state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Polly;
using Pos.Loyalty.Core;
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Entity;
using Pos.Loyalty.FENVIVIA.Exception;
using Pos.Loyalty.FENVIVIA.FENVIVIAClient;
using Pos.Loyalty.FENVIVIA.Helpers;
using Pos.Loyalty.FENVIVIA.Request;
using Pos.Loyalty.FENVIVIA.Response;

namespace Pos.Loyalty.FENVIVIA.Client
{
    /// <summary>
    /// Sends each request's LoyaltyMessages XML through the LPE gateway's ProcessMessage operation
    /// and reads the TransactionRequest's Response element of the XML that comes back.
    /// </summary>
    public class FenviviaExternalClient : IFenviviaExternalClient
    {
        private readonly ILoggerBase _logger;
        private readonly ISyncPolicy _policy;
        /// <summary>
        /// Not readonly, because SetEndpoint replaces it. ProcessMessage reads it afresh on every
        /// attempt, so a change applies to the next attempt.
        /// </summary>
        private string _endpoint;

        /// <summary>
        /// A supplied policy is used as given, and maxRetryAttempts and retryIntervalSeconds then
        /// have no effect. With the built-in policy, a maxRetryAttempts of 3 means up to four calls
        /// in total, each retry waiting the same interval. The retry log call is skipped when no
        /// logger was given.
        /// </summary>
        public FenviviaExternalClient(ILoggerBase logger, string endpoint, int maxRetryAttempts, int retryIntervalSeconds, ISyncPolicy policy)
        {
            _logger = logger;
            _endpoint = endpoint;
            // Without a policy, a failed call is tried again maxRetryAttempts times,
            // retryIntervalSeconds apart. An offline answer is an answer and is not retried.
            _policy = policy ?? Policy.Handle<CommunicationException>().Or<TimeoutException>().WaitAndRetry(
                maxRetryAttempts,
                i => TimeSpan.FromSeconds(retryIntervalSeconds),
                (exception, timeSpan, retryCount, context) =>
                    _logger?.LogInformation($"Retry Attempt: {retryCount}/{maxRetryAttempts} after {exception.Message}"));
        }

        public void SetEndpoint(string endpoint)
        {
            _endpoint = endpoint;
        }

        /// <summary>
        /// Balance inquiry, transaction and transaction-complete all share Exchange, so all three
        /// parse their reply into balance data the same way.
        /// </summary>
        public (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            GetBalanceInquiry(FenviviaBalanceInquiryRequest msg)
        {
            return Exchange(msg);
        }

        public (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            TransactionRequest(FenviviaTransactionRequest msg)
        {
            return Exchange(msg);
        }

        public (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            TransactionCompleteRequest(FenviviaTransactionCompleteRequest msg)
        {
            return Exchange(msg);
        }

        /// <summary>
        /// A void needs only the status, so the balance data in its reply is never read. A reply
        /// without a Response element gives Unknown.
        /// </summary>
        public FenviviaResponseStatus VoidTransaction(FenviviaVoidTransactionRequest msg)
        {
            var answer = Send(msg);
            return GetStatus(answer?.TransactionRequests?.TransactionRequest?.Response);
        }

        /// <summary>
        /// A reply with no Response element yields null data and Unknown status rather than an
        /// exception. Only an offline reply throws, from GetStatus, and then no data is built.
        /// </summary>
        private (FenviviaBalancePromotionDataResponse, FenviviaResponseStatus) Exchange<T>(T msg) where T : FenviviaRequestWithItems
        {
            var response = Send(msg)?.TransactionRequests?.TransactionRequest?.Response;
            var status = GetStatus(response);
            return (response == null ? null : ToBalancePromotionData(response), status);
        }

        /// <summary>
        /// The answer is the request's own LoyaltyMessages, its TransactionRequest holding the
        /// Response.
        /// </summary>
        private T Send<T>(T msg)
        {
            // The request is serialized once, outside the policy, so every retry sends the same
            // XML.
            var xml = msg.SerializeWithoutDeclaration();
            _logger?.LogInformation($"{typeof(T).Name} - Request\n{xml}");
            // Only the network call runs inside the policy, and deserialization and status checks
            // happen once after it succeeds. When all retries fail, the last
            // CommunicationException or TimeoutException reaches the caller.
            var answer = _policy.Execute(() => ProcessMessage(xml));
            _logger?.LogInformation($"{typeof(T).Name} - Response\n{answer}");
            return answer.XmlDeserializeFromString<T>();
        }

        private string ProcessMessage(string xml)
        {
            // A new client is built for every attempt from the current endpoint. For example, an
            // https address gets transport security and an http address gets none.
            var address = new EndpointAddress(_endpoint);
            var binding = new BasicHttpBinding(address.Uri.Scheme == Uri.UriSchemeHttps
                ? BasicHttpSecurityMode.Transport
                : BasicHttpSecurityMode.None);
            var client = new LpeGatewayWebServiceSoapClient(binding, address);
            try
            {
                var answer = client.ProcessMessage(xml);
                // Close completes the channel normally once the answer is in hand.
                client.Close();
                return answer;
            }
            catch
            {
                // A faulted WCF channel cannot be closed gracefully, so Abort tears it down. The
                // bare throw keeps the original exception type, which the retry policy needs in
                // order to recognise a retryable failure.
                client.Abort();
                throw;
            }
        }

        /// <summary>
        /// An answer in offline mode throws FenviviaOfflineException; an unknown card is
        /// InvalidCard; code 0 is success.
        /// </summary>
        private static FenviviaResponseStatus GetStatus(TransactionCoreResponse response)
        {
            // Checked first, so a missing reply becomes Unknown instead of a null dereference
            // below.
            if (response == null)
            {
                return FenviviaResponseStatus.Unknown;
            }

            // Checked before the card status, so an offline reply throws even when it also reports
            // a loyalty failure.
            if (response.OfflineFlag == FenviviaOfflineFlag.Offline)
            {
                throw new FenviviaOfflineException("The FENVIVIA loyalty engine answered offline (code " + response.Code + ")");
            }

            if (response.Loyalty?.Status == FenviviaLoyaltyStatus.Failure)
            {
                return FenviviaResponseStatus.InvalidCard;
            }

            // Code is compared as text: only exactly "0" is success, and any other code, such as
            // "00", is Unknown.
            return response.Code == "0" ? FenviviaResponseStatus.Success : FenviviaResponseStatus.Unknown;
        }

        /// <summary>
        /// Points come from the points account (in hundredths); drink, shower and tire pass credits
        /// add up their accounts; the status is the highest segment the member is in; the
        /// promotions are those of the allowed reward types (amounts in cents); the lines to print
        /// are the print messages of the promotions printed.
        /// </summary>
        private static FenviviaBalancePromotionDataResponse ToBalancePromotionData(TransactionCoreResponse response)
        {
            // Member may be null, and every member-derived field below then falls back to null,
            // zero or an empty list.
            var member = response.Loyalty;
            // A member with no accounts gets an empty list, so all credits come out 0 and points
            // is null.
            var accounts = member?.Accounts?.Account ?? new List<Account>();
            // Sums the balances of every account whose id is among ids. For example, two matching
            // accounts holding 2 and 3 give 5, and no match gives 0.
            decimal Credits(params int[] ids) => accounts.Where(a => ids.Contains(a.Id)).Sum(a => a.Balance);
            // Only the first account with the points id is used, and any later duplicate is
            // ignored.
            var points = accounts.FirstOrDefault(a => a.Id == FenviviaConstants.BalanceInquiryPointsMemberId);

            var segments = member?.Segments?.Select(s => s.Id).ToList() ?? new List<int>();
            // Checked from highest to lowest, so a member in both the gold and diamond segments is
            // diamond. A member with no segments falls through to the base status.
            var status = segments.Contains(FenviviaConstants.LoyaltyStatusDiamond) ? FenviviaConstants.LoyaltyStatusNameDiamond
                : segments.Contains(FenviviaConstants.LoyaltyStatusPlatinum) ? FenviviaConstants.LoyaltyStatusNamePlatinum
                : segments.Contains(FenviviaConstants.LoyaltyStatusGold) ? FenviviaConstants.LoyaltyStatusNameGold
                : FenviviaConstants.LoyaltyStatusNameBase;
            // Gives the rank of the status in the order base, gold, platinum, diamond, from 0 to
            // 3; for example, platinum gives 2.
            var level = new[]
            {
                FenviviaConstants.LoyaltyStatusNameBase, FenviviaConstants.LoyaltyStatusNameGold,
                FenviviaConstants.LoyaltyStatusNamePlatinum, FenviviaConstants.LoyaltyStatusNameDiamond
            }.ToList().IndexOf(status);

            // Points and PointsBalance both carry the points account balance. As an example,
            // MaximumRedeemValue 2500 becomes 25 and a RewardAmount of 150 becomes 1.50. At level
            // 2, GalsToGold and GalsToPlatinum are 0 and GalsToDiamond keeps its constant. Missing
            // print messages or promotions become empty lists, and only messages whose promotion
            // number appears in PromoNumbersToPrint are kept.
            return new FenviviaBalancePromotionDataResponse
            {
                FirstName = member?.FirstName,
                LastName = member?.LastName,
                Points = points?.Balance ?? decimal.Zero,
                PointsBalance = points?.Balance ?? decimal.Zero,
                PointsEarned = points?.EarnValue ?? decimal.Zero,
                PointsRedeemed = points?.RedeemValue ?? decimal.Zero,
                // No points account: the service set no limit.
                MaximumRedeemableAmount = points == null ? -1 : points.MaximumRedeemValue / 100,
                DrinkCredits = Credits(FenviviaConstants.BalanceInquiryDrinkRefillMemberId1,
                    FenviviaConstants.BalanceInquiryDrinkRefillMemberId2, FenviviaConstants.BalanceInquiryDrinkRefillMemberId3),
                ShowerCredits = Credits(FenviviaConstants.BalanceInquiryShowerMemberId1,
                    FenviviaConstants.BalanceInquiryShowerMemberId2, FenviviaConstants.BalanceInquiryShowerMemberId3),
                TirePassCredits = Credits(FenviviaConstants.BalanceInquiryTirePassesMemberId),
                LoyaltyStatus = status,
                // The gallons of a level the member has not reached yet; none once reached.
                GalsToGold = level >= 1 ? 0 : FenviviaConstants.GalsToGold,
                GalsToPlatinum = level >= 2 ? 0 : FenviviaConstants.GalsToPlat,
                GalsToDiamond = level >= 3 ? 0 : FenviviaConstants.GalsToDiamond,
                LinesToPrint = (response.PrintMessages ?? new List<PrintMessage>())
                    .Where(m => FenviviaConstants.PromoNumbersToPrint.Contains(m.PromNumber))
                    .Select(m => m.Text).ToList(),
                Promotions = (response.Promotions ?? new List<Entity.Promotion>())
                    .Where(p => FenviviaConstants.AllowedRewardTypes.Contains(p.RewardType))
                    .Select(p => new FenviviaPromotions { Description = p.Description, Amount = p.RewardAmount / 100m })
                    .ToList()
            };
        }
    }
}
