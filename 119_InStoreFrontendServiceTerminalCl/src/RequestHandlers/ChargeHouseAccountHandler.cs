/*
 * Charges a house account by POSTing an order's amount, payment and business date to that
 * account's charge resource, and turns failed replies into typed exceptions. GetBody builds the
 * payload and GetResource builds the path. ProcessResponse checks the parsed envelope's result
 * code first and the HTTP status second.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.InStoreFrontendService.Contracts.HouseAccounts;
    using global::InStoreFrontendService.Client;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientService.Validation;
    using RestSharp;
    using Void = global::InStoreFrontendService.Client.RequestHandlers.Void;

    public class ChargeHouseAccountHandler : VoidRequestHandler<ChargeHouseAccountRequest>
    {
        public ChargeHouseAccountHandler(TerminalRequestHandlerArgs<ChargeHouseAccountRequest> args) : base(args, Method.POST) { }

        protected override object GetBody()
        {
            // Only these four request fields go in the body; the account number travels in the
            // path instead.
            return new HouseAccountCharge
            {
                OrderId = Request.OrderId,
                Amount = Request.Amount,
                PaymentId = Request.PaymentId,
                BusinessDate = Request.BusinessDate
            };
        }

        protected override string GetResource()
        {
            string resource = $"houseAccounts/{Request.AccountNumber}/charge";
            return GetLocationResource(resource);
        }

        /// <summary>
        /// Every path here ends in a throw. Known result codes are checked before the status, so a
        /// 400 carrying LimitExceeded raises HouseAccountOverLimit, not "Bad request.". A 400 with
        /// no known code gives "Bad request.", and anything else gives the generic error.
        /// </summary>
        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            switch (ResponseEnvelope.ResultCode)
            {
                case HouseAccountChargeResponseCodes.LimitExceeded:
                    throw SetExceptionData(new ValidationException(ValidationErrorCode.HouseAccountOverLimit));
                case HouseAccountChargeResponseCodes.AutoCaptureError:
                    throw SetExceptionData(new ValidationException(ValidationErrorCode.HouseAccountAutoCaptureException));
                case HouseAccountChargeResponseCodes.NotAuthorized:
                    throw SetExceptionData(new ValidationException(ValidationErrorCode.HouseAccountChargeNotAuthorized));
            }

            if (restResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }

            throw CreateException("Unrecognized error response.");
        }
    }
}
