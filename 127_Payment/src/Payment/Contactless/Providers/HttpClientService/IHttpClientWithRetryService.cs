/*
 * Declares a synchronous call that sends a typed request to an endpoint and returns a typed
 * response.
 */
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers.HttpClientService
{
    public interface IHttpClientWithRetryService
    {
        T2 ProcessRequest<T1, T2>(string endpoint, T1 request) where T1 : BaseRequest where T2 : BaseResponse;
    }
}
