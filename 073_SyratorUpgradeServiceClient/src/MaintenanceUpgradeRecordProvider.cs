/*
 * Reads and upserts maintenance upgrade records for a system on the upgrade service. A per-system
 * URL built from the configured base serves both the list GET and the upsert POST. The same URL
 * with a /latest suffix addresses a single record. Every request goes through JsonHttpClient.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class MaintenanceUpgradeRecordProvider : IMaintenanceUpgradeRecordProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public MaintenanceUpgradeRecordProvider(JsonHttpClient httpClient,
                                                IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        /// <summary>
        /// Built on CreateBaseUrl, so both URLs change together if the base path changes.
        /// </summary>
        public string CreateGetLatestUpgradeRecordUrl(string systemId)
        {
            return $"{CreateBaseUrl(systemId)}/latest";
        }

        public string CreateBaseUrl(string systemId)
        {
            return _serviceBaseUrl + $"/v1/systems/{systemId}/maintenanceUpgradeRecords";
        }

        /// <summary>
        /// Returns null rather than throwing when the service answers 404.
        /// </summary>
        public async Task<UpgradeRecord> GetLatestUpgradeRecordAsync(Guid correlationId, string systemId)
        {
            var requestUri = CreateGetLatestUpgradeRecordUrl(systemId);
            return await _httpClient.GetAsync<UpgradeRecord>(correlationId, requestUri, CancellationToken.None);
        }

        public async Task<IList<UpgradeRecord>> GetRecordsAsync(Guid correlationId, string systemId)
        {
            var requestUri = CreateBaseUrl(systemId);
            // A 404 yields null rather than an empty list.
            return await _httpClient.GetAsync<IList<UpgradeRecord>>(correlationId, requestUri, CancellationToken.None);
        }

        public async Task<UpgradeRecord> UpsertRecordAsync(Guid correlationId, UpgradeRecord record)
        {
            // The system segment comes from the record, so SystemId must be set. A null record
            // fails here, before any request.
            var requestUri = CreateBaseUrl(record.SystemId);
            return await _httpClient.PostAsync<UpgradeRecord, UpgradeRecord>(correlationId, requestUri, record, CancellationToken.None);
        }

    }
}
