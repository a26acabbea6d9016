/*
 * Replaces a customer's loyalty card by POSTing the new account number to that customer's replace
 * resource.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.InStoreFrontendService.Contracts.Customers;
   using global::InStoreFrontendService.Client;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Message;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class ReplaceCustomerCardHandler : VoidRequestHandler<ReplaceCustomerCardRequest>
    {
        public ReplaceCustomerCardHandler(TerminalRequestHandlerArgs<ReplaceCustomerCardRequest> args) : base(args, Method.POST) { }

        protected override object GetBody()
        {
            // Only the new account number goes in the body; the customer id travels in the path.
            return new CustomerCard
            {
                AccountNumber = Request.NewAccountNumber,
            };
        }

        protected override string GetResource()
        {
            string resource = $"customers/{Request.CustomerId}/loyaltyCard/replace";
            return GetLocationResource(resource);
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            // Only CustomerNotFound has its own exception. Any other failure, including a 400 or
            // 404, ends in NotSupportedException with "Internal error.", because the status code
            // is never examined.
            switch (ResponseEnvelope.ResultCode)
            {
                case CustomerCardUpdateResponseCodes.CustomerNotFound:
                    throw SetExceptionData(new CustomerNotFoundException());
            }

            throw new NotSupportedException("Internal error.");
        }
    }
}
