/*
 * Deletes the loyalty activity recorded for an order and maps failure result codes to customer and
 * order exceptions.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.InStoreFrontendService.Contracts.Loyalty;
    using global::InStoreFrontendService.Client;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Message;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class RemoveLoyaltyActivityHandler : VoidRequestHandler<RemoveLoyaltyActivityRequest>
    {
        public RemoveLoyaltyActivityHandler(TerminalRequestHandlerArgs<RemoveLoyaltyActivityRequest> args) : base(args, Method.DELETE) { }

        protected override string GetResource()
        {
            string resource = $"customers/loyaltyactivity?OrderId={Request.OrderId}";
            return GetLocationResource(resource);
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            // Result codes are tested before the status, so a 400 carrying a known code raises
            // that code's exception rather than "Bad request."; an order that isn't found becomes
            // InvalidOrderException.
            switch (ResponseEnvelope.ResultCode)
            {
                case LoyaltyActivitySavedResponseCodes.CustomerDisabled:
                    throw SetExceptionData(new CustomerDisabledException());
                case LoyaltyActivitySavedResponseCodes.CustomerNotFound:
                    throw SetExceptionData(new CustomerNotFoundException());
                case LoyaltyActivitySavedResponseCodes.OrderNotFound:
                    throw SetExceptionData(new InvalidOrderException());
            }

            if (restResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }

            // A failure with no known code and no 400 ends in NotSupportedException with "Internal
            // error.", not in an exception built by CreateException.
            throw new NotSupportedException("Internal error.");
        }
    }
}
