/*
 * Declares validation of requests and responses built on the shared base models, and building an
 * error response from a message.
 */
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers.Helpers
{
    public interface IValidationHelper
    {
        RequestValidationResult ValidateRequest<T>(T request) where T : BaseRequest;

        RequestValidationResult ValidateResponse<T>(T response) where T : BaseResponse;

        BaseResponse GenerateTransactionErrorResponse(string errorMessage);
    }
}
