/*
 * Looks up a single-use promotion code and returns the id of the promotion it belongs to. On
 * success, a missing Data yields a reply with a null id. On failure, the envelope's result code
 * picks a typed exception.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
   using System;
   using Syrator.InStoreFrontendService.Contracts.SingleUsePromotions;
   using Client;
   using Pos;
   using Pos.Groups;
   using Pos.InStoreClientService.Message;
   using RestSharp;

   public class GetSingleUsePromotionByCodeHandler : TerminalRequestHandler<GetSingleUsePromotionByCodeRequest, GetSingleUsePromotionByCodeReply>
    {
        public GetSingleUsePromotionByCodeHandler(TerminalRequestHandlerArgs<GetSingleUsePromotionByCodeRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // The code is inserted into the query as it is, without escaping.
            return GetLocationResource($"singleUsePromotions?code={Request.Code}");
        }

        protected override GetSingleUsePromotionByCodeReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            int? promotionId = null;

            // Skipping the conversion when Data is null leaves promotionId null, so the reply
            // always has a SingleUsePromotionId, possibly holding no id.
            if(ResponseEnvelope.Data != null)
            {
                promotionId = ResponseEnvelope.Data.ToObject<int?>();
            }

            return new GetSingleUsePromotionByCodeReply(new SingleUsePromotionId{PromotionId = promotionId});
        }

        protected override GetSingleUsePromotionByCodeReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Every failure, 404 included, is read as an envelope. The already-redeemed and
            // not-configured codes map to their own exceptions, and any other code ends in
            // NotSupportedException with "Internal error.".
            if(!isSuccessResult)
            {
                ResponseEnvelope = ParseResponseContent(restResponse.Content);
                switch(ResponseEnvelope.ResultCode)
                {
                    case GetSingleUsePromotionByCodeResultCode.SingleUsePromotionCodeAlreadyRedeemed:
                        throw SetExceptionData(new SingleUsePromotionCodeAlreadyRedeemedException());
                    case GetSingleUsePromotionByCodeResultCode.SingleUsePromotionNotConfigured:
                        throw SetExceptionData(new SingleUsePromotionNotConfiguredException());
                }
                throw new NotSupportedException("Internal error.");
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
