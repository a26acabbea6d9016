/*
 * Fetches the state source sequences for one business date with a GET to
 * state/journalEntries/sequences. Each contract sequence in the envelope's Data is mapped one by
 * one to the Pos.State.Data type named by the alias. The list is then wrapped in
 * StateSourceSequences.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.InStoreClientService.Message;
using Pos.State.Data;
using RestSharp;
using Syrator.InStoreFrontendService.Contracts.State;
using StateSourceSequence = Pos.State.Data.StateSourceSequence;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetJournalEntrySequencesHandler : TerminalRequestHandler<GetJournalEntrySequencesRequest, StateSourceSequences>
    {
        public GetJournalEntrySequencesHandler(TerminalRequestHandlerArgs<GetJournalEntrySequencesRequest> args) : base(args, Method.GET)
        {
        }

        /// <summary>
        /// BusinessDate is put into the query by its default format in the invariant culture, so
        /// its text does not depend on the current culture.
        /// </summary>
        protected override string GetResource() => GetLocationResource(System.FormattableString.Invariant($"state/journalEntries/sequences?businessDate={Request.BusinessDate}"));

        protected override StateSourceSequences GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var contractsSourceSequences = ResponseEnvelope.Data.ToObject<List<Syrator.InStoreFrontendService.Contracts.State.StateSourceSequence>>();
            var sourceSequences = new List<StateSourceSequence>();

            // With zero elements nothing is mapped, but the wrapper is still built around an empty
            // list rather than returned as null.
            if (contractsSourceSequences.Count > 0)
            {
                // Items are mapped individually and appended in the order the service sent them.
                sourceSequences.AddRange(contractsSourceSequences.Select(x => Mapper.Map<StateSourceSequence>(x)));
            }

            return new StateSourceSequences(sourceSequences);
        }
    }
}
