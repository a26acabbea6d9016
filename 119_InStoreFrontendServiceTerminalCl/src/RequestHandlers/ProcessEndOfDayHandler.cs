/*
 * Starts end-of-day processing for one business date with a POST to the location's
 * State/ProcessEndOfDay endpoint. The body carries only the business date, and the result is a
 * generic Response.
 */
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class ProcessEndOfDayHandler : TerminalRequestHandler<ProcessEndOfDayRequest, IResponse>
    {
        public ProcessEndOfDayHandler(TerminalRequestHandlerArgs<ProcessEndOfDayRequest> args)
            : base(args, Method.POST) { }

        protected override object GetBody()
        {
            return new Syrator.InStoreFrontendService.Contracts.State.ProcessEndOfDayRequest
            {
                BusinessDate = Request.BusinessDate
            };
        }

        protected override string GetResource() => GetLocationResource("State/ProcessEndOfDay");

        protected override IResponse GetResultFromResponse(IRestResponse response)
        {
            // The response body and status are not read here. The result is the same parameterless
            // Response that the employee handlers return on success.
            return new Response();
        }
    }
}
