/*
 * Calls the Beanstalk loyalty service over REST through two RestSharp clients built from the
 * connection properties, both with the same basic-auth username and password: one for the engage
 * address and one for the proc address. Each public method builds a request for one endpoint, runs
 * it synchronously and passes the typed response through ValidateBeanstalkResponse. That method
 * throws a communication exception unless the HTTP status is 200, and otherwise hands back the
 * deserialized body. The methods then match status strings in that body and turn them into a bool,
 * a BeanstalkTransactionResult or a BeanstalkMember. Between calls the class keeps only the two
 * clients, the logger and the customer key.
 */
using System;
using System.Net;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Beanstalk.Models;
using Pos.Loyalty.Beanstalk.Response;
using Pos.Loyalty.Core;
using Pos.Loyalty.Beanstalk.Properties;
using Pos.Utilities;
using RestSharp;
using RestSharp.Authenticators;

namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkLoyaltyJsonRestfulProxy : IBeanstalkLoyaltyProxy
    {       
        /// <summary>
        /// Sent only by ActivateAccount, as the "key" form parameter.
        /// </summary>
        private readonly string _customerKey;
        private readonly IRestClient _engageClient;
        private readonly ILogger<BeanstalkLoyaltyJsonRestfulProxy> _logger;
        private readonly IRestClient _procClient;

        public BeanstalkLoyaltyJsonRestfulProxy(ILogger<BeanstalkLoyaltyJsonRestfulProxy> logger, BeanstalkLoyaltyConnectionProperties connectionProperties)
        {
            _logger = logger.ArgumentNotNull(nameof(logger));
            connectionProperties.ArgumentNotNull(nameof(connectionProperties));

            _customerKey = connectionProperties.CustomerKey;
           
            // Built from Address1; FinalizeCheck, LookupCustomer, RedeemReward and UnredeemReward
            // all go through this client.
            _engageClient = new RestClient(connectionProperties.Address1)
            {
                Authenticator = new HttpBasicAuthenticator(connectionProperties.Username, connectionProperties.Password)
            };

            // Built from Address2; only ActivateAccount uses this client.
            _procClient = new RestClient(connectionProperties.Address2)
            {
                Authenticator = new HttpBasicAuthenticator(connectionProperties.Username, connectionProperties.Password)
            };
        }
        /// <summary>
        /// Adds a contact keyed by the cell phone number, with every other contact field sent as an
        /// empty string. A non-200 status throws rather than returning false.
        /// </summary>
        public bool ActivateAccount(string memberPhone)
        {
            var restRequest = new RestRequest(BeanstalkLoyaltyEndpoint.AddContact, Method.POST);
            restRequest.AddParameter("Address1", string.Empty);
            restRequest.AddParameter("Address2", string.Empty);
            restRequest.AddParameter("AssignedTo", string.Empty);
            restRequest.AddParameter("Business_Number", string.Empty);
            restRequest.AddParameter("CarrierID", string.Empty);
            restRequest.AddParameter("Cell_Number", memberPhone);
            restRequest.AddParameter("City", string.Empty);
            restRequest.AddParameter("ContactID", string.Empty);
            restRequest.AddParameter("Country", string.Empty);
            restRequest.AddParameter("DeviceToken", string.Empty);
            restRequest.AddParameter("DeviceTokenExt", string.Empty);
            restRequest.AddParameter("Email", string.Empty);
            restRequest.AddParameter("Email_Optin", string.Empty);
            restRequest.AddParameter("Fax_Number", string.Empty);
            restRequest.AddParameter("FBid", string.Empty);
            restRequest.AddParameter("FBToken", string.Empty);
            restRequest.AddParameter("FirstName", string.Empty);
            restRequest.AddParameter("FKey", string.Empty);
            restRequest.AddParameter("Home_Number", string.Empty);
            restRequest.AddParameter("InboxMessage_Optin", string.Empty);
            restRequest.AddParameter("key", _customerKey);
            restRequest.AddParameter("LastName", string.Empty);
            restRequest.AddParameter("MiddleName", string.Empty);
            restRequest.AddParameter("Mobile_Arn", string.Empty);
            restRequest.AddParameter("Mobile_OS", string.Empty);
            restRequest.AddParameter("Organization", string.Empty);
            restRequest.AddParameter("Primary_Id", string.Empty);
            restRequest.AddParameter("Prospect", string.Empty);
            restRequest.AddParameter("PushNotification_Optin", string.Empty);
            restRequest.AddParameter("Source", string.Empty);
            restRequest.AddParameter("State", string.Empty);
            restRequest.AddParameter("Text_Enroll", string.Empty);
            restRequest.AddParameter("Title", string.Empty);
            restRequest.AddParameter("TwitterId", string.Empty);
            restRequest.AddParameter("Txt_DeliveryStatus", string.Empty);
            restRequest.AddParameter("ZipCode", string.Empty);
            restRequest.AddParameter("ZipCode4", string.Empty);

            // The deserialized Data is not read here; the validation below serves only as the
            // status check.
            var restResult = _procClient.Execute<BeanstalkLoyaltyResponse>(restRequest);

            ValidateBeanstalkResponse(restResult);

            // Success is judged on the raw body text: any body containing "headers" anywhere gives
            // false.
            return !restResult.Content.Contains("headers");
        }

        /// <summary>
        /// Posts the check as JSON to the engage server and reports success or the service's Error
        /// text.
        /// </summary>
        public BeanstalkTransactionResult FinalizeCheck(FinalizeCheckRequest finalizeCheckRequest)
        {
            var restRequest = new RestRequest(BeanstalkLoyaltyEndpoint.CheckFinalization, Method.POST);
            restRequest.AddHeader("Content-type", "application/json");
            restRequest.AddJsonBody(GetCheck(finalizeCheckRequest));

            var restResult = ValidateBeanstalkResponse(_engageClient.Execute<BeanstalkLoyaltyResponse>(restRequest));

            // Fails only when both tests miss, so either CustomMessage "SUCCESS" or Success "true"
            // is enough. For example, CustomMessage "SUCCESS" with Success "false" still succeeds.
            if (restResult.CustomMessage != BeanstalkLoyaltyConstants.Success && restResult.Success != BeanstalkLoyaltyConstants.True)
            {
                return new BeanstalkTransactionResult
                {
                    Succeeded = false,
                    Message = restResult.Error
                };
            }

            return new BeanstalkTransactionResult { Succeeded = true };
        }

        /// <summary>
        /// Booleans become sbyte 1 or 0, and times become seconds from the ToBeanstalkEpoch base.
        /// An unset CloseTime (DateTime.MinValue) is replaced by the current local time. OpenTime
        /// gets no such substitution.
        /// </summary>
        private static BeanstalkCheck GetCheck(FinalizeCheckRequest request) => new BeanstalkCheck
        {
            CLOSETIME = request.CloseTime == DateTime.MinValue ? ToBeanstalkEpoch(DateTime.Now) : ToBeanstalkEpoch(request.CloseTime),
            COMPLETETOTAL = request.Total,
            DISCOUNT_TOTAL = request.DiscountTotal,
            GRATUITY = (sbyte)(request.IsTipIncluded ? 1 : 0),
            GRATUITY_AMOUNT = request.TipAmount,
            ID = request.OrderId,
            ITEMS = request.ItemsList,
            MEMBER_ID = request.LoyaltyMemberId,
            OPENTIME = ToBeanstalkEpoch(request.OrderOpenTime),
            REFUND = (sbyte)(request.IsRefund ? 1 : 0),
            SUBTOTAL = request.SubTotal,
            TAX = request.Tax,
            TERMINALID = request.TerminalId,
            TRAINING = (sbyte)(request.IsTraining ? 1 : 0)
        };

        /// <summary>
        /// Always returns a member with Phone set to the identifier. Name, id, offers and points
        /// are copied only when the service reports a MemberId above zero, so an unknown member
        /// comes back with those fields left at their defaults.
        /// </summary>
        public BeanstalkMember LookupCustomer(string memberIdentifier)
        {
            var restRequest = new RestRequest(BeanstalkLoyaltyEndpoint.LookUpCustomer, Method.GET);
            restRequest.AddParameter("loyaltyIdentifier", memberIdentifier);

            var restResult = ValidateBeanstalkResponse(_engageClient.Execute<LookupCustomerResponse>(restRequest));

            var member = new BeanstalkMember
            {
                Phone = memberIdentifier
            };

            if (restResult.MemberId > 0)
            {
                member.FirstName = restResult.FirstName;
                member.LastName = restResult.LastName;
                member.MemberId = restResult.MemberId;
                member.Offers = restResult.Offers;
                member.Points = (decimal)restResult.PointsBalance;
            }

            return member;
        }

        /// <summary>
        /// Sends a PUT with a JSON body of membersLoyaltyCardId, orderId and the offer ids. It
        /// returns true only when CustomMessage exactly matches "REDEEMED_SUCCESS", compared
        /// case-sensitively.
        /// </summary>
        public bool RedeemReward(string customerAccountNumber, string orderId, int[] offersToRedeem)
        {
            var restRequest = new RestRequest(BeanstalkLoyaltyEndpoint.RedeemOffer, Method.PUT);
            restRequest.AddHeader("Content-type", "application/json");
            restRequest.AddJsonBody(new { membersLoyaltyCardId = customerAccountNumber, orderId, offers = offersToRedeem });

            var restResult = ValidateBeanstalkResponse(_engageClient.Execute<BeanstalkLoyaltyResponse>(restRequest));

            if (restResult.CustomMessage != BeanstalkLoyaltyConstants.RedeemedSuccess)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Whole seconds since a fixed base date, where the long cast truncates toward zero. For
        /// example, base plus one day and 1.9 seconds gives 86401; times before the base give
        /// negative values.
        /// </summary>
        private static long ToBeanstalkEpoch(DateTime dateTime) => (long)(dateTime - new DateTime(1899, 12, 31)).TotalSeconds;

        /// <summary>
        /// Sends the offer id as the membersOfferId parameter. Unlike the other calls, this one
        /// reads the status from the Success field, which must equal "MEMBERS_OFFER_UNREDEEMED".
        /// </summary>
        public BeanstalkTransactionResult UnredeemReward(int offerId)
        {
            var restRequest = new RestRequest(BeanstalkLoyaltyEndpoint.UnredeemOffer, Method.PUT);
            restRequest.AddParameter("membersOfferId", offerId);

            var restResult = ValidateBeanstalkResponse(_engageClient.Execute<BeanstalkLoyaltyResponse>(restRequest));

            if (restResult.Success != BeanstalkLoyaltyConstants.MemberOfferUnredeemed)
            {
                return new BeanstalkTransactionResult
                {
                    Succeeded = false,
                    Message = restResult.Error
                };
            }

            return new BeanstalkTransactionResult
            {
                Succeeded = true
            };
        }

        /// <summary>
        /// Every status other than 200 throws, including other 2xx codes and requests that got no
        /// HTTP response at all. Otherwise Data is returned unchanged for the caller to inspect.
        /// </summary>
        private static T ValidateBeanstalkResponse<T>(IRestResponse<T> response)
            where T : BeanstalkLoyaltyResponse
        {
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new LoyaltyProviderCommunicationException(Properties.Resources.ExternalLoyaltyProviderCommunicationError);
            }

            return response.Data;
        }
    }
}
