/*
 * Looks up one customer by account number, email address or id, and maps the contract customer to
 * the POS customer type. The request's SearchType picks the resource, and a failed 404 becomes a
 * reply holding null rather than an exception.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.InStoreFrontendService.Contracts.Customers;
    using Client;
    using Pos.InStoreClientService.Data;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetCustomerHandler : TerminalRequestHandler<GetCustomerRequest, GetCustomerReply>
    {
        public GetCustomerHandler(TerminalRequestHandlerArgs<GetCustomerRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            string resource = String.Empty;
            switch (Request.SearchType)
            {
                case CustomerSearchType.AccountNumber:
                    resource = $"customers?accountnumber={Uri.EscapeDataString($"{Request.AccountNumber}")}";
                    break;
                case CustomerSearchType.EmailAddress:
                    resource = $"customers?emailaddress={Uri.EscapeDataString($"{Request.EmailAddress}")}";
                    break;
                case CustomerSearchType.Uid:
                    // The id goes straight into the path, with no escaping.
                    resource = $"customers/{Request.CustomerId}";
                    break;
                default:
                    // Any other search type fails here, and the enum value's name becomes the
                    // exception message.
                    throw new NotSupportedException(Request.SearchType.ToString());
            }
            return GetLocationResource(resource);
        }

        protected override GetCustomerReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            Customer customer = ResponseEnvelope.Data.ToObject<Customer>();
            return new GetCustomerReply(Mapper.Map<Pos.Customer>(customer));
        }

        protected override GetCustomerReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetCustomerReply(null);
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
