/*
 * Fetches the status of the location's terminals with a GET to terminals/statuses. Each contract
 * TerminalStatusInfo is mapped into a TerminalStatusInfos collection, which is wrapped in a
 * GetTerminalStatusesReply.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Terminals;
using Pos.InStoreClientService.Message;
using Pos.State.Terminal;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetTerminalStatusesHandler : TerminalRequestHandler<GetTerminalStatusesRequest, GetTerminalStatusesReply>
    {
        public GetTerminalStatusesHandler(TerminalRequestHandlerArgs<GetTerminalStatusesRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource() => GetLocationResource($"terminals/statuses");

        protected override GetTerminalStatusesReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var contractsStatuses = ResponseEnvelope.Data.ToObject<GetTerminalStatusesResponse>();

            var terminalStatusInfos = new TerminalStatusInfos();

            // An empty status list leaves the collection empty, and the reply is still returned
            // around it.
            if (contractsStatuses.TerminalStatusInfos.Count > 0)
            {
                // Each item is mapped separately and appended, keeping the service's order.
                terminalStatusInfos.AddRange(contractsStatuses.TerminalStatusInfos.Select(x => Mapper.Map<Pos.State.Terminal.TerminalStatusInfo>(x)));
            }

            return new GetTerminalStatusesReply(terminalStatusInfos);
        }
    }
}
