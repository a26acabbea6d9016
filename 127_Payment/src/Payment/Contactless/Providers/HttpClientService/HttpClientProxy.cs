using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Payment.Contactless.Providers.HttpClientService
{
    /// <summary>
    /// Posts to BaseUri followed by RequestUri, with the headers set once for every request.
    /// </summary>
    public class HttpClientProxy : IHttpClientProxy
    {
        private readonly HttpClient _httpClient = new HttpClient();

        public HttpClientProxy(string baseUri)
        {
            BaseUri = baseUri ?? string.Empty;
        }

        public string BaseUri { get; }

        public string RequestUri { get; set; }

        public void SetHeaders(IDictionary<string, string> headers)
        {
            if (headers == null)
            {
                return;
            }
            foreach (var header in headers)
            {
                _httpClient.DefaultRequestHeaders.Remove(header.Key);
                _httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }

        public Task<HttpResponseMessage> PostAsync(HttpContent content)
        {
            return PostAsync(content, CancellationToken.None);
        }

        public Task<HttpResponseMessage> PostAsync(HttpContent content, CancellationToken cancellationToken)
        {
            return _httpClient.PostAsync(BaseUri.TrimEnd('/') + RequestUri, content, cancellationToken);
        }
    }
}
