/*
 * Reports a customer's loyalty activity by POSTing the request, mapped to the contract
 * LoyaltyActivity, to customers/{CustomerId}/loyaltyActivity under the location resource. Body and
 * resource come from the two overrides. ProcessResponse parses the reply into ResponseEnvelope and
 * turns it into an exception, matching the envelope's result code before the HTTP status.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class AddLoyaltyActivityHandler : VoidRequestHandler<AddLoyaltyActivityRequest>
    {
        public AddLoyaltyActivityHandler(TerminalRequestHandlerArgs<AddLoyaltyActivityRequest> args) 
            : base(args, Method.POST) { }

        protected override object GetBody() => Mapper.Map<Syrator.InStoreFrontendService.Contracts.Loyalty.LoyaltyActivity>(Request);

        protected override string GetResource() => GetLocationResource($"customers/{Request.CustomerId}/loyaltyActivity");

        /// <summary>
        /// Every path below ends in a throw, and isSuccessResult is not consulted.
        /// </summary>
        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // The envelope is stored on the shared ResponseEnvelope property so that the exception
            // messages below can embed it.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            // check more specific error codes first
            switch (ResponseEnvelope.ResultCode)
            {
                case 1002: 
                    throw SetExceptionData(new CustomerDisabledException());

                case 1001: 
                    throw SetExceptionData(new CustomerNotFoundException());

                case 1003: 
                    throw SetExceptionData(new InvalidOrderException());
            }

            // check more generic http response codes 
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException($"Bad request: {ResponseEnvelope}");
                case HttpStatusCode.InternalServerError:
                    throw CreateException($"Add Loyalty Activity failed: {ResponseEnvelope}");
                case HttpStatusCode.Forbidden:
                    throw CreateException($"Forbidden: {ResponseEnvelope}");
                case HttpStatusCode.NotFound:
                    throw CreateException($"Resource not found: {ResponseEnvelope}");
                // Statuses that are not listed, such as 401 or 409, fall through to this generic
                // message.
                default:
                    throw CreateException($"Unrecognized error response: {ResponseEnvelope}");
            }
        }
    }
}
