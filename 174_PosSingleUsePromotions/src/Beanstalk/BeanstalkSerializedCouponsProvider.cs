/*
 * Calls the serialized-coupon endpoints, where the scanned code is itself the coupon barcode,
 * using the same basic-authenticated RestClient pattern as the member-offers path. Inquire fetches
 * the coupon by putting the code in the URL path. Redeem posts a check finalization and then
 * redeems by barcode, and Void unredeems by barcode. Inquire reports 0 as the external id, and
 * Redeem sends 0 as membersOfferId.
 */
using RestSharp;
using RestSharp.Authenticators;
using System;
using Pos.Utilities;

namespace Pos.SingleUsePromotions.Beanstalk
{
    public class BeanstalkSerializedCouponsProvider : ISingleUsePromotionProvider
    {
        #region Constructor(s)

        public BeanstalkSerializedCouponsProvider(BeanstalkSerializedCouponsConnectionProperties connectionProperties)
        {
            this._connectionProperties = connectionProperties;

            this._client = new RestClient(this._connectionProperties.Url) { Authenticator = new HttpBasicAuthenticator(this._connectionProperties.Username, this._connectionProperties.Password) };
        }

        #endregion Constructor(s)

        #region ISingleUsePromotionProvider

        public SingleUsePromotionId Inquire(string code)
        {
            try
            {
                // The code is appended as a path segment; for example, code "123456789012" gives
                // "/serializedcoupons/123456789012".
                var request = new RestRequest(this._connectionProperties.InquiryEndpoint + "/" + code, Method.GET);
                var response = this._client.Execute<Models.SerializedCouponsInquiryResponse>(request);

                // Any non-blank custom message is taken to mean the coupon is already used. A
                // missing body throws inside the try and, like other failures, yields null through
                // the general catch.
                if (!string.IsNullOrWhiteSpace(response.Data.CustomMessage))
                    throw new Pos.Groups.SingleUsePromotionCodeAlreadyRedeemedException();

                return new SingleUsePromotionId() { ExternalId = 0 , PromotionId = response.Data.OfferCode };
            }
            catch (Pos.Groups.SingleUsePromotionCodeAlreadyRedeemedException)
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
            // As with member offers, redemption proceeds only after the finalization reply reports
            // Success "true".
            var request = new RestRequest(this._connectionProperties.FinalizeCheckEndpoint, Method.POST);
            request.AddParameter("application/json", string.Format(Models.FinalizeCheckRequest.JsonBody,
                                                                    orderId),
                                                      ParameterType.RequestBody);
            var finalizeCheckResponse = this._client.Execute<Models.RequestResponse>(request);
            if (finalizeCheckResponse.Data == null || finalizeCheckResponse.Data.Success != "true")
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            request = new RestRequest(this._connectionProperties.RedeemEndpoint, Method.PUT);
            request.AddHeader("Content-type", "application/json");

            request.AddJsonBody(new { barcode = code, checkId = orderId.ToString(), membersOfferId = 0 });

            var response = this._client.Execute<Models.RedeemResponse>(request);

            if (response.Data == null)
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            // Apart from REDEEMED_SUCCESS, every reply ends in not-found; there is no
            // already-redeemed mapping here.
            if (response.Data.CustomMessage == "REDEEMED_SUCCESS")
                return;

            if (response.Data.CustomMessage == "SERIALIZED_COUPON_NOT_FOUND")
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            throw new Groups.SingleUsePromotionCodeNotFoundException();
        }

        public void Void(string code, int externalOfferId)
        {
            var request = new RestRequest(_connectionProperties.VoidEndpoint, Method.PUT);
            request.AddParameter("barcode", code);

            var response = this._client.Execute<Models.VoidResponse>(request);

            if (response.Data == null)
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            // Unredeemed and not-redeemed both return normally; anything else, including an
            // unrecognized body, throws not-found.
            if (response.Data.Success == "COUPON_OFFER_UNREDEEMED")
                return;

            if (response.Data.Warning == "COUPON_OFFER_NOT_REDEEMED")
                return;

            if (response.Data.Error == "COUPON_OFFER_NOT_FOUND")
                throw new Groups.SingleUsePromotionCodeNotFoundException();

            throw new Groups.SingleUsePromotionCodeNotFoundException();
        }

        #endregion ISingleUsePromotionProvider

        #region Fields

        private readonly RestClient _client;
        private readonly BeanstalkSerializedCouponsConnectionProperties _connectionProperties;

        #endregion Fields
    }
}
