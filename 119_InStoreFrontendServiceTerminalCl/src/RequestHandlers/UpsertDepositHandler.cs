/*
 * Sends a PUT to the location's deposits resource with a deposit mapped from the request and
 * stamped with the current local time. ProcessResponse rejects a 404 before parsing. It then maps
 * result codes 1001, 1002 and 1003 to deposit type, deposit amount and location exceptions. After
 * that it handles 400 separately, and any other failure ends in a generic error.
 */
using System;
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Deposits;
using InStoreFrontendService.TerminalClient.Services;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpsertDepositHandler : VoidRequestHandler<UpsertDepositRequest>
    {
        public UpsertDepositHandler(TerminalRequestHandlerArgs<UpsertDepositRequest> args) : base(args, Method.PUT)
        {
        }

        protected override object GetBody()
        {
            var deposit = Mapper.Map<Deposit>(Request);
            // DateTimeOffset.Now keeps the local offset and overwrites any Time the mapper set.
            // The stamp is therefore the moment the body is built.
            deposit.Time = DateTimeOffset.Now;
            return deposit;
        }

        protected override string GetResource()
        {
            return GetLocationResource("deposits");
        }

        /// <summary>
        /// isSuccessResult is ignored, and every path throws.
        /// </summary>
        protected override InStoreFrontendService.Client.RequestHandlers.Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                throw CreateException("Resource not found.");
            }

            ResponseEnvelope = ParseResponseContent(restResponse.Content);
            var resultCode = ResponseEnvelope.ResultCode;
            if (resultCode.HasValue)
            {
                // Codes are matched by value, so the order of the cases has no effect. Any code
                // not listed falls through to the status checks.
                switch (resultCode)
                {
                    case 1002:
                        throw SetExceptionData(new InvalidDepositAmountException());

                    case 1001:
                        throw SetExceptionData(new InvalidDepositTypeException());

                    case 1003:
                        throw SetExceptionData(new LocationNotFoundException());
                }
            }
            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }
            throw CreateException("Unrecognized error response.");
        }
    }
}
