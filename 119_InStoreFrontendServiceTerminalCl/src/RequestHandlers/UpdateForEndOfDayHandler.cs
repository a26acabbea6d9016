/*
 * Posts an end-of-day update to the location's state/updateForEndOfDay endpoint, sending the
 * employee id, the terminal id and the business date event.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateForEndOfDayHandler : VoidRequestHandler<UpdateForEndOfDayRequest>
    {
        public UpdateForEndOfDayHandler(TerminalRequestHandlerArgs<UpdateForEndOfDayRequest> args)
            : base(args, Method.POST) { }

        protected override object GetBody()
        {
            return new Syrator.InStoreFrontendService.Contracts.State.UpdateForEndOfDayRequest
            {
                EmployeeId = Request.EmployeeId,
                TerminalId = Request.TerminalId,
                BusinessDateEventXml = XmlSerializer.WriteObject("BusinessDateEvent", Request.BusinessDateEvent)
            };
        }

        protected override string GetResource() => GetLocationResource("state/updateForEndOfDay");
    }
}
