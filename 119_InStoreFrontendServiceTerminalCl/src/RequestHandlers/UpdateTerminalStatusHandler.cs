/*
 * Posts the request's status, mapped to the TerminalStatus contract, to a per-terminal status
 * resource under the location.
 */
using Syrator.InStoreFrontendService.Contracts.Terminals;
using InStoreFrontendService.TerminalClient.Services;
using Pos.InStoreClientService.Message;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateTerminalStatusHandler : VoidRequestHandler<Pos.InStoreClientService.Message.UpdateTerminalStatusRequest>
    {
        public UpdateTerminalStatusHandler(TerminalRequestHandlerArgs<UpdateTerminalStatusRequest> args)
            : base(args, RestSharp.Method.POST)
        {
        }

        protected override object GetBody()
        {
            return Mapper.Map<TerminalStatus>(Request.Status);
        }

        protected override string GetResource()
        {
            // The terminal id is read through RequestBase and formatted into the path. For
            // example, TerminalId 7 gives "terminals/7/status" before the location prefix is
            // added.
            return GetLocationResource(string.Format("terminals/{0}/status", ((RequestBase)Request).TerminalId));
        }
    }
}
