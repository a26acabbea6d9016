/*
 * Sends a new customer to the location's customers/addCustomer endpoint as a POST and returns an
 * AddCustomerResponse. The body is the command mapped to the AddCustomer contract. ProcessResponse
 * chooses the outcome from the HTTP status alone, and reads the response envelope first so the
 * success value and each error message can use it.
 */
using System.Net;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Syrator.InStoreFrontendService.Contracts.Customers;
using Newtonsoft.Json;
using Pos.InStore.Messages.Responses;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class AddCustomerCommandHandler : TerminalRequestHandler<AddCustomerCommand, AddCustomerResponse>
    {
        public AddCustomerCommandHandler(TerminalRequestHandlerArgs<AddCustomerCommand> args)
            : base(args, Method.POST)
        { }

        protected override string GetResource() => GetLocationResource("customers/addCustomer");

        protected override object GetBody()
        {
            // The mapper turns the incoming command into the contract shape the endpoint expects;
            // nothing is added by hand.
            return Mapper.Map<AddCustomer>(Request);
        }

        protected override AddCustomerResponse ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // This is parsed before the switch so ResponseEnvelope is set on every path, including
            // the error paths that put its text into the exception.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.OK:
                    // Data is written back out as JSON text and then deserialized into the
                    // response type.
                    return JsonConvert.DeserializeObject<AddCustomerResponse>(ResponseEnvelope.Data.ToString());
                case HttpStatusCode.BadRequest:
                    throw CreateException($"Bad request: {ResponseEnvelope}");
                case HttpStatusCode.InternalServerError:
                    throw CreateException($"Add Customer failed: {ResponseEnvelope}");
                case HttpStatusCode.Forbidden:
                    throw CreateException($"Forbidden: {ResponseEnvelope}");
                case HttpStatusCode.NotFound:
                    throw CreateException($"Resource not found: {ResponseEnvelope}");
                case HttpStatusCode.Conflict:
                    throw CreateException($"Request has conflicts: {ResponseEnvelope}");
                // Any status without a case ends here and throws, including other 2xx codes such
                // as 201.
                default:
                    throw CreateException($"Unrecognized error response: {ResponseEnvelope}");
            }
        }
    }
}
