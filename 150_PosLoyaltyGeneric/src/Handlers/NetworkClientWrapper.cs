using System;
using System.Net.Http;
using System.Text;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Pos.Loyalty.Generic.Handlers
{
    /// <summary>
    /// Sends each call to the settings' endpoint URL (store id and API key in the headers, the
    /// settings' timeout in seconds) with the request as its JSON body (none for GET); a failed
    /// call is logged and answers the default of the response type.
    /// </summary>
    public class NetworkClientWrapper : INetworkClientWrapper
    {
        private readonly ILogger<NetworkClientWrapper> _logger;
        private HttpClient _httpClient;

        public NetworkClientWrapper(ILogger<NetworkClientWrapper> logger)
        {
            _logger = logger;
        }

        public void Initialize(GenericLoyaltySettings settings)
        {
            _httpClient = new HttpClient
            {
                BaseAddress = new Uri(settings.EndpointUrl.TrimEnd('/') + "/"),
                Timeout = TimeSpan.FromSeconds(settings.Timeout)
            };
            _httpClient.DefaultRequestHeaders.Add("ApiKey", settings.ApiKey ?? string.Empty);
            _httpClient.DefaultRequestHeaders.Add("StoreId", settings.StoreId ?? string.Empty);
        }

        public TResponse GetResponse<TRequest, TResponse>(HttpMethod method, string endpoint, TRequest request)
        {
            try
            {
                var message = new HttpRequestMessage(method, endpoint);
                if (method != HttpMethod.Get)
                {
                    message.Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                }

                var response = _httpClient.SendAsync(message).GetAwaiter().GetResult();
                var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    _logger?.LogError($"Generic loyalty - {endpoint} answered {(int)response.StatusCode}: {body}");
                    return default;
                }

                return JsonConvert.DeserializeObject<TResponse>(body);
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is System.Threading.Tasks.TaskCanceledException || exception is JsonException)
            {
                _logger?.LogError(exception, $"Generic loyalty - {endpoint} failed");
                return default;
            }
        }
    }
}
