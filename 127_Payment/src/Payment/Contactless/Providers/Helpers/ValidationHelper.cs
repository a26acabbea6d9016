using Payment.Contactless.Providers.Models;
using Pos.Contactless.Providers.Enums;
using System;

namespace Payment.Contactless.Providers.Helpers
{
    /// <summary>
    /// A request must exist and name its location; a response must exist.
    /// </summary>
    public class ValidationHelper : IValidationHelper
    {
        public RequestValidationResult ValidateRequest<T>(T request) where T : BaseRequest
        {
            if (request == null)
            {
                return Invalid("The request is empty.");
            }
            return request.LocationId == Guid.Empty ? Invalid("The request has no location id.") : new RequestValidationResult { IsValid = true };
        }

        public RequestValidationResult ValidateResponse<T>(T response) where T : BaseResponse
        {
            return response == null ? Invalid("The response is empty.") : new RequestValidationResult { IsValid = true };
        }

        public BaseResponse GenerateTransactionErrorResponse(string errorMessage)
        {
            return new BaseResponse { Status = OperationStatus.Error, Message = errorMessage };
        }

        private static RequestValidationResult Invalid(string errorMessage)
        {
            return new RequestValidationResult { IsValid = false, ErrorMessage = errorMessage };
        }
    }
}
