/*
 * Asks the service to send an electronic receipt for one order, identified in the path. GetBody
 * maps the incoming command to the Contracts.Orders type, and ProcessResponse parses the envelope
 * and then throws in every branch of its switch. Each exception message includes the parsed
 * envelope.
 */
using System.Net;
using Syrator.InStoreFrontendService.ClientService.Messages;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SendElectronicReceiptCommandHandler : VoidRequestHandler<SendElectronicReceiptCommand>
    {
        public SendElectronicReceiptCommandHandler(TerminalRequestHandlerArgs<SendElectronicReceiptCommand> args) : base(args, Method.POST)
        {
        }

        protected override string GetResource()
        {
            // The order id in the path selects which order's receipt is sent.
            return GetLocationResource($"orders/{Request.OrderId}/sendElectronicReceipt");
        }

        protected override object GetBody()
        {
            // The body is the mapped contract object rather than the command as received.
            return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.SendElectronicReceipt>(Request);
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Parsing comes first so every exception message below can show the envelope.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.BadRequest:
                    throw CreateException($"Bad request: {ResponseEnvelope}");
                case HttpStatusCode.InternalServerError:
                    throw CreateException($"Send Electronic Receipt failed: {ResponseEnvelope}");
                case HttpStatusCode.Forbidden:
                    throw CreateException($"Forbidden: {ResponseEnvelope}");
                case HttpStatusCode.NotFound:
                    throw CreateException($"Resource not found: {ResponseEnvelope}");
                default:
                    throw CreateException($"Unrecognized error response: {ResponseEnvelope}");
            }
        }
    }
}
