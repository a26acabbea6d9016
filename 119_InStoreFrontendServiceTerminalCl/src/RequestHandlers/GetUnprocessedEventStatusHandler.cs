/*
 * Asks the service whether any events for one business date are still unprocessed, and wraps the
 * answer in the reply.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Client;
    using Newtonsoft.Json;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetUnprocessedEventStatusHandler : TerminalRequestHandler<CheckJournalEntryForUnprocessedEventsRequest, CheckJournalEntryForUnprocessedEventsReply>
    {
        public GetUnprocessedEventStatusHandler(TerminalRequestHandlerArgs<CheckJournalEntryForUnprocessedEventsRequest> args) 
            : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // The custom format yyyy-MM-dd sends only the date part and drops the time of day.
            string resource = $"state/hasUnprocessedEvents?businessDate={Request.BusinessDate:yyyy-MM-dd}";
            return GetLocationResource(resource);
        }

        protected override CheckJournalEntryForUnprocessedEventsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // The Data token is cast straight to bool, so a token that can't convert makes the
            // cast throw.
            return new CheckJournalEntryForUnprocessedEventsReply((bool) ResponseEnvelope.Data);
        }
    }
}
