/*
 * Sends journal rows to the location's journals/journalsToSql endpoint with a PUT and names the
 * group in the groupId query string. Replies of 400 and 404 throw with their own messages; every
 * other status goes to the base handler.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SendJournalEventsToSQLServerCommandHandler : VoidRequestHandler<SendJournalEventsCommand>
    {
        public SendJournalEventsToSQLServerCommandHandler(TerminalRequestHandlerArgs<SendJournalEventsCommand> args)
            : base(args, Method.PUT) { }

        protected override string GetResource()
        {
            return GetLocationResource($"journals/journalsToSql?groupId={Request.GroupId}");
        }

        protected override object GetBody()
        {
            // Only the journal rows go into the body, because the group id travels in the URL.
            return new SendJournalEventsRequest
            {
                JournalRows = Request.JournalRows
            };
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Only these two statuses become exceptions here. The switch has no default, so other
            // codes fall through to the base call.
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException("Send Journal Events to SQL Server Failed: Bad request.");
                case HttpStatusCode.NotFound:
                    throw CreateException("Send Journal Events to SQL Server Failed: Resource not found.");
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
