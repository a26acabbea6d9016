/*
 * Redeems a loyalty award by POSTing the request mapped to a LoyaltyAwardRedemption. Failures are
 * checked in a fixed order: 404 first, then the envelope's result code, then 400, then a generic
 * error.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System.Net;
    using Syrator.InStoreFrontendService.Contracts.Loyalty;
    using global::InStoreFrontendService.Client;
    using Microsoft.Extensions.Logging;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Message;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class RedeemLoyaltyAwardHandler : VoidRequestHandler<RedeemLoyaltyAwardRequest>
    {
        public RedeemLoyaltyAwardHandler(TerminalRequestHandlerArgs<RedeemLoyaltyAwardRequest> args) : base(args, Method.POST) { }

        protected override object GetBody()
        {
            return Mapper.Map<LoyaltyAwardRedemption>(Request);
        }

        protected override string GetResource()
        {
            return GetLocationResource("customers/loyaltyAwards/redeem");
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // The 404 test comes before parsing, so a not-found body is never read as an envelope.
            if (restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                throw CreateException("Resource not found.");
            }

            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            // An already-redeemed code raises an exception carrying the request's award id, even
            // when the status is 400.
            if (ResponseEnvelope.ResultCode == RedeemLoyaltyAwardResultCode.LoyaltyAwardAlreadyRedeemed)
            {
                throw SetExceptionData(new LoyaltyAwardAlreadyRedeemedException(Request.AwardId));
            }

            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }

            // Every path here throws, and no Void value is ever returned.
            throw CreateException("Unrecognized error response.");
        }
    }
}
