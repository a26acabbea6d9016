/*
 * Fetches journal entries by POSTing the message request, mapped to the contract request of the
 * same name, to state/journalEntries. The using alias makes the short name
 * GetJournalEntriesRequest mean the message type, so the contract type is written out in full.
 * Replies are mapped to JournalEntryList, and a failed 404 becomes an empty list rather than an
 * error.
 */
using System.Net;
using System.Net.Http;
using Syrator.InStoreFrontendService.Contracts.State;
using Pos.InStoreClientService.Message;
using Pos.State.Persistence;
using RestSharp;
using GetJournalEntriesRequest = Pos.InStoreClientService.Message.GetJournalEntriesRequest;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetJournalEntriesHandler : TerminalRequestHandler<GetJournalEntriesRequest, JournalEntryList>
    {
        public GetJournalEntriesHandler(TerminalRequestHandlerArgs<GetJournalEntriesRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            return Mapper.Map<Syrator.InStoreFrontendService.Contracts.State.GetJournalEntriesRequest>(Request);
        }

        protected override string GetResource() => GetLocationResource("state/journalEntries");

        protected override JournalEntryList GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var contractsJournalEntries = ResponseEnvelope.Data.ToObject<GetJournalEntriesResponse>();
            var journalEntries = new JournalEntryList();

            // An empty contract list skips the mapper and keeps the freshly created empty list.
            if (contractsJournalEntries.JournalEntries.Count > 0)
            {
                journalEntries = Mapper.Map<JournalEntryList>(contractsJournalEntries.JournalEntries);
            }

            return journalEntries;
        }

        protected override JournalEntryList ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Not found is treated as having no entries, so callers get an empty list, not null,
            // on this path.
            if (!isSuccessResult && restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                return new JournalEntryList();
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
