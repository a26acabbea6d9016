/*
 * Queries the upgrade service for updates newer than a given version, either for one product type
 * or for terminal and BMS versions in a single call. Two CreateGetUrl overloads build the routes
 * and their query strings from a base URL trimmed once in the constructor. Each Get method builds
 * its URL, then issues a GET through JsonHttpClient and also passes systemId to the client.
 */
using System;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class UpdateProvider : IUpdateProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public UpdateProvider(JsonHttpClient httpClient, IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if(configurationProvider == null)
            {
                throw new ArgumentNullException(nameof(configurationProvider));
            }
            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/',  '\\');
        }

        public string CreateGetUrl(Guid locationId, ProductType productType, string version)
        {
            // Values are inserted as given, and productType appears as its enum member name; for
            // example, version '1.2' gives '?sinceVersion=1.2&productType=' followed by that name.
            return $"{_serviceBaseUrl}/v1/locations/{locationId}/updates/latest" +
                   $"?sinceVersion={version}&productType={productType}";
        }

        public string CreateGetUrl(Guid locationId, ProductType requestor, string terminalVersion, string bmsVersion, string systemId,
            Guid groupId)
        {
            // Every parameter is always placed in the query: a null systemId gives 'systemId=',
            // and the default groupId gives the all-zero Guid text
            // '00000000-0000-0000-0000-000000000000'.
            return $"{_serviceBaseUrl}/v1/locations/{locationId}/allupdates?sinceVersionTerminal={terminalVersion}" +
                   $"&sinceVersionBms={bmsVersion}"+
                   $"&requestor={requestor}" +
                   $"&systemId={systemId}" +
                   $"&groupId={groupId}";
        }

        public async Task<StatusUpdateResult> GetLatestUpdateSinceVersionAsync(Guid correlationId, Guid locationId, ProductType productType, string version, string systemId = null)
        {
            // This route carries no systemId, so the client argument below is the only place it is
            // passed.
            var url = CreateGetUrl(locationId, productType, version);
            return await _httpClient.GetAsync<StatusUpdateResult>(correlationId, url,
                    systemId: systemId)
                .ConfigureAwait(false);
        }

        public async Task<LatestUpgradesAndActivePatches> GetLatestAllUpdatesSinceVersionAsync(Guid correlationId, Guid locationId,
	        ProductType requestor, string sinceVersionTerminal, string sinceVersionBms,
	        string systemId = null, Guid groupId = new Guid())
        {
	        var url = CreateGetUrl(locationId, requestor, sinceVersionTerminal, sinceVersionBms, systemId, groupId);
            // Here systemId travels twice, once in the query string and once as a client argument.
            return await _httpClient.GetAsync<LatestUpgradesAndActivePatches>(correlationId, url,
                    systemId: systemId)
                .ConfigureAwait(false);
        }
    }

}
