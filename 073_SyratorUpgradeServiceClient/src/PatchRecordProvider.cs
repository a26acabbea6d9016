/*
 * Calls the upgrade service's patch endpoints through a shared JsonHttpClient, building every URL
 * from a base URL that is read once from configuration. Three GetBaseUrl overloads choose the
 * route: a system's patch records, one patch's details, or one terminal's status for a patch.
 * Reads and upserts go straight to the client. CreatePatchStatusUpdateCommand builds the same
 * status request as UpdateTerminalPatchStatusAsync but returns it as a MaintenanceServiceCommand
 * without sending it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class PatchRecordProvider : IPatchRecordProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public PatchRecordProvider(JsonHttpClient httpClient, IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
            {
                throw new ArgumentNullException(nameof(configurationProvider));
            }
            // Trailing '/' and '\' characters are trimmed so that the paths appended below join
            // with exactly one '/'. Because configuration is read only here, this instance never
            // sees later changes to it.
            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        public string GetBaseUrl(string systemId)
        {
            // systemId is inserted as given, so a null systemId produces an empty segment
            // ('/v1/systems//patchRecord').
            return $"{_serviceBaseUrl}/v1/systems/{systemId}/patchRecord";
        }

        public string GetBaseUrl(string systemId, long patchId)
        {
            return $"{_serviceBaseUrl}/v1/systems/{systemId}/patchDetailsRecord/{patchId}";
        }

        /// <summary>
        /// Both UpdateTerminalPatchStatusAsync and CreatePatchStatusUpdateCommand use this route,
        /// so both target the same URL; for example, terminal 3 and patch 42 give
        /// '.../terminals/3/patches/42/status'.
        /// </summary>
        public string GetBaseUrl(Guid locationId, int terminalNumber, long patchId)
        {
            return $"{_serviceBaseUrl}/v1/locations/{locationId}/terminals/{terminalNumber}/patches/{patchId}/status";
        }

        public async Task<IList<PatchRecord>> GetRecordsAsync(Guid correlationId, string systemId)
        {
            var url = GetBaseUrl(systemId);

            return await _httpClient.GetAsync<IList<PatchRecord>>(correlationId, url).ConfigureAwait(false);
        }

        public async Task<PatchDetailsRecord> GetPatchDetailsRecordAsync(Guid correlationId, string systemId, long patchId)
        {
            var url = GetBaseUrl(systemId, patchId);

            return await _httpClient.GetAsync<PatchDetailsRecord>(correlationId, url).ConfigureAwait(false);
        }
        public async Task<PatchRecord> UpsertRecordAsync(Guid correlationId, PatchRecord record)
        {
            // The route comes from record.SystemId, so a null record throws here before any
            // request is made; the whole record is posted.
            var url = GetBaseUrl(record.SystemId);

            return await _httpClient.PostAsync<PatchRecord, PatchRecord>(correlationId, url, record).ConfigureAwait(false);
        }

        public async Task<PatchStatusUpdate> UpdateTerminalPatchStatusAsync(Guid correlationId, PatchStatusRecord record)
        {
            var url = GetBaseUrl(record.LocationId, record.TerminalNumber, record.PatchId);

            // Only Status and Details go in the body; the location, terminal and patch ids travel
            // in the URL.
            var payload = new PatchStatusUpdate()
            {
                Status = record.Status,
                Details = record.Details
            };

            return await _httpClient.PostAsync<PatchStatusUpdate, PatchStatusUpdate>(correlationId, url, payload).ConfigureAwait(false);
        }

        public MaintenanceServiceCommand<PatchStatusUpdate> CreatePatchStatusUpdateCommand(string systemId, Guid locationId, int terminalNumber, long patchId, PatchStatusType status, string statusDetails)
        {
            var payload = new PatchStatusUpdate()
            {
                Status = status,
                Details = statusDetails
            };

            // Nothing is sent here; the command only carries the URL, payload and systemId, and
            // unlike UpdateTerminalPatchStatusAsync it holds no correlation id.
            var command = new MaintenanceServiceCommand<PatchStatusUpdate>()
            {
                Url = GetBaseUrl(locationId, terminalNumber, patchId),
                Payload = payload,
                SystemId = systemId
            };

            return command;
        }
    }
}
