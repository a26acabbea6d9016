/*
 * Fetches a customer's loyalty reward history report with a GET to
 * reports/customerLoyaltyRewardHistory, passing the customer id as a query parameter. The mapped
 * RegisterLoyaltyRewardsData is wrapped in a ReportReply.
 */
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetCustomerLoyaltyRewardHistoryReportHandler : TerminalRequestHandler<ReportRequest, ReportReply>
    {
        public GetCustomerLoyaltyRewardHistoryReportHandler(TerminalRequestHandlerArgs<ReportRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // This is a direct cast, so a request whose Criteria is of another type throws
            // InvalidCastException here.
            var criteria = (Pos.RegisterLoyaltyRewardsCriteria)Request.Criteria;
            return GetLocationResource($"reports/customerLoyaltyRewardHistory?CustomerId={criteria.CustomerId}");
        }

        protected override ReportReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            var reportResponse = ResponseEnvelope.Data.ToObject<Syrator.InStoreFrontendService.Contracts.Reports.GetCustomerLoyaltyRewardHistoryResponse>();
            return new ReportReply(Mapper.Map<Pos.Reports.RegisterLoyaltyRewardsData>(reportResponse));
        }
    }
}
