/*
 * Removes the house account charge for one order and payment with a DELETE that carries both ids
 * in the query string. Failures are judged only by HTTP status; the body is never parsed.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using System.Net;
    using Syrator.InStoreFrontendService.Contracts.HouseAccounts;
    using global::InStoreFrontendService.Client;
    using Microsoft.Extensions.Logging;
    using Pos.InStoreClientService.Message;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class RemoveHouseAccountSaleHandler : VoidRequestHandler<RemoveHouseAccountSaleRequest>
    {
        public RemoveHouseAccountSaleHandler(TerminalRequestHandlerArgs<RemoveHouseAccountSaleRequest> args) : base(args, Method.DELETE) { }

        protected override string GetResource()
        {
            // Both ids go in unescaped, formatted by their default ToString.
            string resource = $"houseAccounts/houseAccountCharges?orderId={Request.OrderId}&paymentId={Request.PaymentId}";
            return GetLocationResource(resource);
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // 400 and 404 get their own messages, any other failure status falls to the generic
            // error, and no path returns.
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException("Bad request.");
                case HttpStatusCode.NotFound:
                    throw CreateException("Resource not found.");
            }

            throw CreateException("Unrecognized error response.");
        }
    }
}
