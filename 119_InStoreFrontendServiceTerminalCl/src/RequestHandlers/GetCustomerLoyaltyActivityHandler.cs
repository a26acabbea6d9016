using System.Net.Http;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Handler used to get a summary of the loyalty activity for a customer for today, 
    /// for 'this cycle'(month or week), and for the entire duration of the loyalty program.
    /// </summary>
    public class GetCustomerLoyaltyActivityHandler : TerminalRequestHandler<GetCustomerLoyaltyActivitySummaryRequest, GetCustomerLoyaltyActivitySummaryReply>
    {
        /// <summary>
        /// Requests the summary for one customer, scoped by loyalty card and order through query
        /// parameters.
        /// </summary>
        public GetCustomerLoyaltyActivityHandler(TerminalRequestHandlerArgs<GetCustomerLoyaltyActivitySummaryRequest> args) : base(args, Method.GET)
        {
        }

        /// <summary>
        /// Values are put into the query without escaping, and a null id is sent as an empty
        /// parameter.
        /// </summary>
        protected override string GetResource() => GetLocationResource($"customers/{Request.CustomerId}/loyaltyActivity?loyaltyCardId={Request.LoyaltyCardId}&orderId={Request.OrderId}");

        protected override GetCustomerLoyaltyActivitySummaryReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // The contract summary is mapped to the POS type before wrapping it in the reply.
            var activitySummary = ResponseEnvelope.Data.ToObject<Syrator.InStoreFrontendService.Contracts.Loyalty.LoyaltyActivitySummary>();
            return new GetCustomerLoyaltyActivitySummaryReply(Mapper.Map<Pos.Loyalty.LoyaltyActivitySummary>(activitySummary));
        }
    }
}
