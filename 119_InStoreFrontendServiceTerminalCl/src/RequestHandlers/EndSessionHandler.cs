/*
 * Ends a terminal's session by POSTing to sessions/{TerminalId}/end under the location resource.
 * Only the resource is overridden, so the body and response handling are whatever
 * VoidRequestHandler supplies.
 */
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class EndSessionHandler : VoidRequestHandler<EndSessionRequest>
    {
        public EndSessionHandler(TerminalRequestHandlerArgs<EndSessionRequest> args) 
            : base(args, Method.POST) { }

        protected override string GetResource() => GetLocationResource($"sessions/{Request.TerminalId}/end");
    }
}
