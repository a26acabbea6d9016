/*
 * Reads and upserts maintenance patch records for a system on the upgrade service. One URL per
 * system, built from the configured base, serves both the GET that lists records and the POST that
 * upserts one. Both requests go through JsonHttpClient.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class MaintenancePatchRecordProvider : IMaintenancePatchRecordProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;
        private readonly TimeSpan _timeout = TimeSpan.FromSeconds(30);

        public MaintenancePatchRecordProvider(JsonHttpClient httpClient,
                                              IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string CreateBaseUrl(string systemId)
        {
            return _serviceBaseUrl + $"/v1/systems/{systemId}/maintenancePatchRecord";
        }

        public async Task<IList<PatchRecord>> GetRecordsAsync(Guid correlationId, string systemId)
        {
            var requestUri = CreateBaseUrl(systemId);
            // A 404 yields null rather than an empty list.
            return await _httpClient.GetAsync<IList<PatchRecord>>(correlationId, requestUri, CancellationToken.None);
        }

        public async Task<PatchRecord> UpsertRecordAsync(Guid correlationId, PatchRecord record)
        {
            // The target system comes from the record itself, so the record must carry its
            // SystemId. A null record fails here, before any request.
            var requestUri = CreateBaseUrl(record.SystemId);
            return await _httpClient.PostAsync<PatchRecord, PatchRecord>(correlationId, requestUri, record, CancellationToken.None);
        }

    }
}
