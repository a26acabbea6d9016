/*
 * Reports a state error with a POST whose body is the request's StateErrorMessage mapped to the
 * contract StateErrorMessage, rather than the whole request.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Syrator.InStoreFrontendService.Contracts.State;
    using Client;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class ReportStateErrorHandler : VoidRequestHandler<ReportStateErrorRequest>
    {
        public ReportStateErrorHandler(TerminalRequestHandlerArgs<ReportStateErrorRequest> args) : base(args, Method.POST) { }

        protected override object GetBody()
        {
            return Mapper.Map<StateErrorMessage>(Request.StateErrorMessage);
        }

        protected override string GetResource()
        {
            // There is no failure override, so error replies are left to the base handling.
            string resource = "state/reportError";
            return GetLocationResource(resource);
        }
    }
}
