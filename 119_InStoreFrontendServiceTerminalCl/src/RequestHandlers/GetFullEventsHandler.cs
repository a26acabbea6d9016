/*
 * Reads the full journal events for one group and business date. The date is written as yyyy-MM-dd
 * in the query next to the group id, and the envelope's Data is converted to a list of JournalRow
 * wrapped in a GetFullEventsReply.
 */
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetFullEventsHandler : TerminalRequestHandler<GetFullEventsRequest, GetFullEventsReply>
    {
        public GetFullEventsHandler(TerminalRequestHandlerArgs<GetFullEventsRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // Only the date part is sent, so any time of day in BusinessDate is dropped.
            string businessDate = Request.BusinessDate.ToString("yyyy-MM-dd");
            return GetLocationResource($"journals/fullEvents?groupId={Request.GroupId}&businessDate={businessDate}");
        }

        protected override GetFullEventsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // Data must be an array, since it is converted to a list of rows.
            return new GetFullEventsReply(ResponseEnvelope.Data.ToObject<List<JournalRow>>());
        }
    }
}
