/*
 * Fetches a customer's loyalty awards with a GET to customers/{CustomerId}/loyaltyAwards. The flag
 * is interpolated through bool.ToString, giving includeRedeemedRewards=True or
 * includeRedeemedRewards=False. The contract list is mapped to Pos.LoyaltyAward items, which are
 * copied into a Pos.LoyaltyAwards collection for the reply.
 */
using System.Collections.Generic;
using System.Net.Http;
using Syrator.InStoreFrontendService.Contracts.LoyaltyAwards;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetLoyaltyAwardsHandler : TerminalRequestHandler<GetLoyaltyAwardsRequest, GetLoyaltyAwardsReply>
    {
        public GetLoyaltyAwardsHandler(TerminalRequestHandlerArgs<GetLoyaltyAwardsRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource() => GetLocationResource($"customers/{Request.CustomerId}/loyaltyAwards?includeRedeemedRewards={Request.IncludeRedeemedRewards}");

        protected override GetLoyaltyAwardsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            var contractsLoyaltyAwards = ResponseEnvelope.Data.ToObject<List<LoyaltyAward>>();
            var loyaltyAwards = Mapper.Map<List<Pos.LoyaltyAward>>(contractsLoyaltyAwards);

            // The mapper yields a plain list, and AddRange copies its items into the collection
            // type that the reply takes.
            var result = new Pos.LoyaltyAwards();
            result.AddRange(loyaltyAwards);
            
            return new GetLoyaltyAwardsReply(result);
        }
    }
}
