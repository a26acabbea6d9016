/*
 * Reads and upserts upgrade records for a system through the upgrade service. Every route comes
 * from CreateBaseUrl, which builds on a base URL trimmed once in the constructor. Listing records
 * and upserting a record share the '/upgradeRecords' route, and fetching the latest record appends
 * '/latest' to it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class UpgradeRecordProvider : IUpgradeRecordProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public UpgradeRecordProvider(JsonHttpClient httpClient, IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if(configurationProvider == null)
            {
                throw new ArgumentNullException(nameof(configurationProvider));
            }
            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string CreateGetLatestUpgradeRecordUrl(string systemId)
        {
            // The result depends on CreateBaseUrl; for example, base B and system 'abc' give
            // 'B/v1/systems/abc/upgradeRecords/latest'.
            return CreateBaseUrl(systemId) + "/latest";
        }

        public string CreateBaseUrl(string systemId)
        {
            // A null systemId concatenates as empty, giving '/v1/systems//upgradeRecords'.
            return _serviceBaseUrl + "/v1/systems/" + systemId + "/upgradeRecords";
        }

        public async Task<UpgradeRecord> GetLatestUpgradeRecordAsync(Guid correlationId, string systemId)
        {
            var url = CreateGetLatestUpgradeRecordUrl(systemId);

            return await _httpClient.GetAsync<UpgradeRecord>(correlationId, url).ConfigureAwait(false);
        }

        public async Task<IList<UpgradeRecord>> GetRecordsAsync(Guid correlationId, string systemId)
        {
            var url = CreateBaseUrl(systemId);

            return await _httpClient.GetAsync<IList<UpgradeRecord>>(correlationId, url).ConfigureAwait(false);
        }

        public async Task<UpgradeRecord> UpsertRecordAsync(Guid correlationId, UpgradeRecord record)
        {
            // Uses the same route as GetRecordsAsync, chosen by record.SystemId, so a null record
            // throws before any request; the response is read back as an UpgradeRecord.
            var url = CreateBaseUrl(record.SystemId);

            return await _httpClient.PostAsync<UpgradeRecord, UpgradeRecord>(correlationId, url, record).ConfigureAwait(false);
        }
    }
}
