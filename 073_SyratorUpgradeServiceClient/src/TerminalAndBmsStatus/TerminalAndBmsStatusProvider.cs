/*
 * Posts a terminal's combined TerminalAndBmsStatus to the upgrade service and returns the
 * HealthCheckStatus from the response. The constructor fixes the trimmed service base URL once.
 * Each call builds a route specific to the location and terminal from that base URL and posts
 * through the shared JsonHttpClient.
 */
using System;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client.TerminalAndBmsStatus
{
    public class TerminalAndBmsStatusProvider : ITerminalAndBmsStatusProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public TerminalAndBmsStatusProvider(JsonHttpClient httpClient, IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            // The discard exists only to run the null check, so a null provider throws before
            // GetConfiguration is called.
            _ = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string CreateUpsertTerminalAndBmsStatusAsyncUrl(Guid locationId, int terminalNumber)
        {
            return $"{_serviceBaseUrl}/v1/locations/{locationId}/terminals/{terminalNumber}/terminalAndBmsStatus";
        }

        public async Task<HealthCheckStatus> UpsertTerminalAndBmsStatusAsync(Guid correlationId, Guid locationId, int terminalNumber,
            Common.Models.TerminalAndBmsStatus status)
        {
            var url = CreateUpsertTerminalAndBmsStatusAsyncUrl(locationId, terminalNumber);

            // The request and response types differ: the status goes out and a HealthCheckStatus
            // comes back.
            return await _httpClient.PostAsync<Common.Models.TerminalAndBmsStatus, HealthCheckStatus>(correlationId, url, status)
                .ConfigureAwait(false);
        }
    }
}
