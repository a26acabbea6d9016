/*
 * Calls the member-offers endpoints over HTTP with basic authentication. Inquire looks up a
 * loyalty identifier's live offers. Redeem first posts a check finalization for the order and only
 * then marks the offer redeemed. Void unredeems by offer id. Every call goes through the one
 * RestClient built in the constructor, and the string fields of the Models replies decide which
 * Pos.Groups exception is thrown. The external offer id that Inquire returns is what Redeem and
 * Void later send as membersOfferId.
 */
using Pos.Utilities;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Linq;

namespace Pos.SingleUsePromotions.Beanstalk
{
    public class BeanstalkMemberOffersProvider : ISingleUsePromotionProvider
    {
        #region Constructor(s)

        public BeanstalkMemberOffersProvider(BeanstalkMemberOffersConnectionProperties connectionProperties)
        {
            this._connectionProperties = connectionProperties;

            // Url already includes the port when one is set. It is read once here, so later
            // changes to the properties object do not reach this client.
            this._client = new RestClient(this._connectionProperties.Url) { Authenticator = new HttpBasicAuthenticator(this._connectionProperties.Username, this._connectionProperties.Password) };
        }

        #endregion Constructor(s)

        #region ISingleUsePromotionProvider

        public SingleUsePromotionId Inquire(string code)
        {
            try
            {
                var request = new RestRequest(this._connectionProperties.InquiryEndpoint, Method.GET);

                // For a GET request RestSharp sends this as a query-string parameter.
                request.AddParameter("loyaltyIdentifier", code);

                var response = this._client.Execute<Models.MemberOffersInquiryResponse>(request);

                // A null list yields null, meaning no offer, while an empty list is read as the
                // code already being used. Any other exception, such as one from a missing
                // response body, is swallowed by the general catch below and also yields null.
                if (response.Data.Offers == null)
                    return null;

                if (response.Data.Offers.Count == 0)
                    throw new Pos.Groups.SingleUsePromotionCodeAlreadyRedeemedException();

                // Only the first live offer is used; for example, a first offer with
                // MembersOfferId 17 and OfferCode 5 gives ExternalId 17 and PromotionId 5.
                var firstOffer = response.Data.Offers.First();

                return new SingleUsePromotionId() { ExternalId = firstOffer.MembersOfferId, PromotionId = firstOffer.OfferCode };
            }
            catch(Pos.Groups.SingleUsePromotionCodeAlreadyRedeemedException)
            {
                throw;
            }
            catch
            {
                return null;
            }
        }

        public void Redeem(string code, int externalOfferId, long orderId)
        {
            // The check must be finalized before redemption. If the finalization reply is missing
            // or its Success field is anything but the string "true", nothing is redeemed and
            // not-found is thrown.
            var request = new RestRequest(this._connectionProperties.FinalizeCheckEndpoint, Method.POST);
            request.AddParameter("application/json", string.Format(Pos.SingleUsePromotions.Beanstalk.Models.FinalizeCheckRequest.JsonBody, 
                                                                    orderId),
                                                      ParameterType.RequestBody);
            var finalizeCheckResponse = this._client.Execute<Models.RequestResponse>(request);
            if (finalizeCheckResponse.Data == null || finalizeCheckResponse.Data.Success != "true")
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            request = new RestRequest(this._connectionProperties.RedeemEndpoint, Method.PUT);
            request.AddHeader("Content-type", "application/json");

            // The order id is sent as a string and the external offer id is wrapped in a
            // one-element array.
            request.AddJsonBody(new { loyaltyIdentifier = code, checkId = orderId.ToString(), membersOfferIds = new[] { externalOfferId } });

            var response = this._client.Execute<Models.RedeemResponse>(request);

            if (response.Data == null)
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            // Only REDEEMED_SUCCESS returns normally, and only REDEEMED_PREVIOUSLY maps to
            // already-redeemed; every other outcome, including an unknown message, ends in
            // not-found.
            if (response.Data.CustomMessage == "REDEEMED_SUCCESS")
                return;

            if (response.Data.CustomMessage == "REDEEMED_PREVIOUSLY")
                throw new Pos.Groups.SingleUsePromotionCodeAlreadyRedeemedException();

            if (response.Data.Error == "MEMBER_NOT_FOUND")
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            if (response.Data.CustomMessage == "MEMBER_OFFER_NOT_FOUND")
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();
        }

        public void Void(string code, int externalOfferId)
        {
            var request = new RestRequest(this._connectionProperties.VoidEndpoint, Method.PUT);
            request.AddParameter("membersOfferId", externalOfferId);

            var response = this._client.Execute<Models.VoidResponse>(request);

            if (response.Data == null)
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            // A successful unredeem and a warning that the offer was never redeemed both count as
            // success.
            if (response.Data.Success == "MEMBERS_OFFER_UNREDEEMED")
                return;

            if (response.Data.Warning == "MEMBER_OFFER_NOT_REDEEMED")
                return;

            if (response.Data.Error == "MEMBER_OFFER_NOT_FOUND")
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();
        }

        #endregion ISingleUsePromotionProvider

        #region Fields

        private readonly RestClient _client;
        private readonly BeanstalkMemberOffersConnectionProperties _connectionProperties;

        #endregion Fields
    }

}
