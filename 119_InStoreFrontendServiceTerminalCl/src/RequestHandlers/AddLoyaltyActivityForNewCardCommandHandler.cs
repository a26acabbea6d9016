/*
 * Posts a loyalty activity for a customer's new card to the location's service. GetResource builds
 * a path under that customer, GetBody maps the incoming command onto the service's Loyalty
 * contract type, and ProcessResponse turns the reply into an exception. Every branch of that
 * switch throws, and each message carries the parsed envelope.
 */
using System.Net;
using Syrator.InStoreFrontendService.ClientService.Messages;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class AddLoyaltyActivityForNewCardCommandHandler : VoidRequestHandler<AddLoyaltyActivityForNewCardCommand>
    {
        public AddLoyaltyActivityForNewCardCommandHandler(TerminalRequestHandlerArgs<AddLoyaltyActivityForNewCardCommand> args) : base(args, Method.POST)
        {
        }

        protected override string GetResource()
        {
            // The customer id is placed in the path itself, so the route changes with each
            // request's CustomerId.
            return GetLocationResource($"customers/{Request.CustomerId}/loyaltyActivityForNewCard");
        }

        protected override object GetBody()
        {
            // The body is the mapped contract object, not the command as received.
            return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Loyalty.AddLoyaltyActivityForNewCard>(Request);
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // The envelope is parsed before the switch so that each exception message below can
            // include it.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.BadRequest:
                    throw CreateException($"Bad request: {ResponseEnvelope}");
                case HttpStatusCode.InternalServerError:
                    throw CreateException($"Add Loyalty Activity For New Card failed: {ResponseEnvelope}");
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
