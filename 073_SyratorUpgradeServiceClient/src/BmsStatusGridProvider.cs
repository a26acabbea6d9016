/*
 * Fetches the BMS status grid rows for one system from the upgrade service. The constructor reads
 * the service base URL once from configuration. CreateGetUrl turns a system id and optional paging
 * into a request URL, and GetBmsStatusGridAsync sends it as an authenticated GET through the
 * shared JsonHttpClient.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class BmsStatusGridProvider : IBmsStatusGridProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public BmsStatusGridProvider(JsonHttpClient httpClient,
                                     IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            // TrimEnd removes every trailing '/' or '\', so a configured base of "base//" becomes
            // "base" and each path appended below starts with exactly one slash.
            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string CreateGetUrl(string systemId, int? offset = null, int? limit = null)
        {
            var url = $"{_serviceBaseUrl}/v1/systems/{systemId}/bmsStatusGrid";

            // Paging is added only when both values are given: offset 20 with limit 10 yields
            // "?offset=20&limit=10", while an offset without a limit adds nothing.
            if (offset != null && limit != null)
                url += $"?offset={offset.Value}&limit={limit.Value}";

            return url;
        }

        public async Task<List<BmsStatusRow>> GetBmsStatusGridAsync(Guid correlationId,
                                                                    string systemId,
                                                                    int? offset = null,
                                                                    int? limit = null)
        {
            var requestUri = CreateGetUrl(systemId, offset, limit);
            // When the service answers 404, this returns null instead of an empty list. Other
            // non-success codes throw HttpClientException.
            return await _httpClient.GetAsync<List<BmsStatusRow>>(correlationId, requestUri, CancellationToken.None);
        }
    }
}
