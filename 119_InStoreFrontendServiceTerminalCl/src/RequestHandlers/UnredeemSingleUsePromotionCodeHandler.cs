/*
 * Posts a reversal of a single-use promotion code redemption to the location's
 * singleUsePromotions/unredeem resource. The base handler deals with the response.
 */
using Syrator.InStoreFrontendService.Contracts.SingleUsePromotions;
using InStoreFrontendService.TerminalClient.Services;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UnredeemSingleUsePromotionCodeHandler : VoidRequestHandler<UnredeemSingleUsePromotionCodeRequest>
    {
        public UnredeemSingleUsePromotionCodeHandler(TerminalRequestHandlerArgs<UnredeemSingleUsePromotionCodeRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            // No mapper is involved here. Only the request's Code is sent, and no other request
            // field is included.
            return new SingleUsePromotionRedemptionReversal(Request.Code);
        }

        protected override string GetResource()
        {
            return GetLocationResource("singleUsePromotions/unredeem");
        }
    }
}
