/*
 * Fetches a system's stack topology from the upgrade service over HTTP. The constructor reads and
 * trims the service base URL once. Each call appends the system's route to that base URL and sends
 * a GET through the shared JsonHttpClient.
 */
using System;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models.StackTopologyUI;
using Syrator.WebServices.Client;

namespace Syrator.UpgradeService.Client
{
    public class StackTopologyProvider : IStackTopologyProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public StackTopologyProvider(JsonHttpClient httpClient, IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
            {
                throw new ArgumentNullException(nameof(configurationProvider));
            }
            // Trimming '/' and '\' keeps the '/v1/systems/' segment from being joined with a
            // doubled separator.
            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string CreateStackTopologyUrl(string systemId)
        {
            // A null systemId concatenates as empty, giving '/v1/systems//stackTopology'.
            return _serviceBaseUrl + "/v1/systems/" + systemId + "/stackTopology";
        }

        public async Task<StackTopology> GetStackTopologyAsync(Guid correlationId, string systemId)
        {
            // No query parameters are added, so the builder only wraps the route from
            // CreateStackTopologyUrl.
            var urlBuilder = new UrlBuilder(CreateStackTopologyUrl(systemId));

            return await _httpClient.GetAsync<StackTopology>(correlationId, urlBuilder.Build()).ConfigureAwait(false);
        }
    }
}
