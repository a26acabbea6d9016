/*
 * Sends a DELETE to the location's employee sync status resource with no body, and leaves sending
 * the request and reading the reply to the void base handler.
 */
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class ClearEmployeeSyncStatusHandler : VoidRequestHandler<ClearEmployeeSyncStatusRequest>
    {
        public ClearEmployeeSyncStatusHandler(TerminalRequestHandlerArgs<ClearEmployeeSyncStatusRequest> args) : base(args, Method.DELETE)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("employees/syncStatus");
        }
    }
}
