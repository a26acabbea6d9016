/*
 * Updates a terminal's endpoint connectivity with a PUT to
 * terminals/{TerminalId}/endpointconnectivitystatus, where TerminalId comes from the request.
 */
using Syrator.InStoreFrontendService.Contracts.Terminals;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateTerminalEndpointConnectivityStatusHandler : VoidRequestHandler<UpdateTerminalEndpointConnectivityStatusRequest>
    {
        public UpdateTerminalEndpointConnectivityStatusHandler(TerminalRequestHandlerArgs<UpdateTerminalEndpointConnectivityStatusRequest> args) : base(args, Method.PUT)
        {
        }

        protected override string GetResource() => GetLocationResource($"terminals/{Request.TerminalId}/endpointconnectivitystatus");
        
        protected override object GetBody()
        {
            // The body is filled field by field instead of through Mapper, so a new flag on the
            // request reaches the service only if it is copied here.
            return new TerminalEndpointConnectivityStatus()
            {
                 CanConnectToSqs = Request.CanConnectToSqs,
                 CanConnectToInstaller = Request.CanConnectToInstaller,
                 CanConnectToProxy = Request.CanConnectToProxy,
                 InStoreGatewayConnectivityInfo = Request.InStoreGatewayConnectivityInfo
            };
        }
        
    }

}
