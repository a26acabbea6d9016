/*
 * Declares an HTTP client wrapper with a read-only base address, a settable request path,
 * configurable headers, and content posting with optional cancellation.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Payment.Contactless.Providers.HttpClientService
{
    public interface IHttpClientProxy
    {
        string BaseUri { get; }

        string RequestUri { get; set; }

        void SetHeaders(IDictionary<string, string> headers);

        Task<HttpResponseMessage> PostAsync(HttpContent content);

        Task<HttpResponseMessage> PostAsync(HttpContent content, CancellationToken cancellationToken);
    }
}
