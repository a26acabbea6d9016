/*
 * Reports and reads the maintenance service status of terminals through the upgrade service. URLs
 * take two shapes, built from the configured base and the path constants. Writes and pings address
 * a terminal by location id and terminal number alone, while reads add a leading
 * systems/{systemId} segment; listing covers a whole system with paging. Status upserts are
 * returned as command objects holding URL, payload and system id, which this class builds but does
 * not send. Gets and pings go out directly through JsonHttpClient.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class MaintenanceServiceStatusProvider : IMaintenanceServiceStatusProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;
        private readonly string _versionPath = "v1";
        private const string _locationsPath = "locations";
        private const string _terminalsPath = "terminals";
        private readonly string _maintenanceServiceStatusPath = "maintenanceServiceStatus";
        private const string _systemsPath = "systems";
        private readonly TimeSpan _timeout = TimeSpan.FromSeconds(30);

        public MaintenanceServiceStatusProvider(JsonHttpClient httpClient,
                                                IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        /// <summary>
        /// Terminal 2 at a location yields
        /// base/v1/locations/{locationId}/terminals/2/maintenanceServiceStatus, with no system
        /// segment.
        /// </summary>
        public string CreateUpsertMaintenanceServiceStatusUrl(Guid locationId, int terminalNumber)
        {
            return $"{_serviceBaseUrl}/{_versionPath}/{_locationsPath}/{locationId}/{_terminalsPath}/{terminalNumber}/{_maintenanceServiceStatusPath}";
        }

        /// <summary>
        /// The optional values pass straight into the payload. An omitted groupId is Guid.Empty,
        /// and terminalType defaults to TerminalType.Unknown. The system id is carried on the
        /// command, not in the URL.
        /// </summary>
        public MaintenanceServiceCommand<MaintenanceServiceStatusUpdate> CreateUpsertMaintenanceServiceStatusCommand(Guid correlationId,
                                                                                                       Guid locationId,
                                                                                                       int terminalNumber,
                                                                                                       int reportingInterval,
                                                                                                       string version,
                                                                                                       string bmsVersion = null,
                                                                                                       string systemId = null,
                                                                                                       string terminalName = null,
                                                                                                       TerminalType terminalType = TerminalType.Unknown,
                                                                                                       Guid groupId = default(Guid))
        {
            return new MaintenanceServiceCommand<MaintenanceServiceStatusUpdate>
            {
                Url = CreateUpsertMaintenanceServiceStatusUrl(locationId, terminalNumber),
                Payload = new MaintenanceServiceStatusUpdate(reportingInterval, version, bmsVersion, terminalName, terminalType, groupId),
                SystemId = systemId
            };
        }

        /// <summary>
        /// Uses the same trailing path as the upsert URL, but with systems/{systemId} placed before
        /// the location segment.
        /// </summary>
        public string CreateGetMaintenanceServiceStatusForTerminalUrl(string systemId, Guid locationId, int terminalNumber)
        {
            return $"{_serviceBaseUrl}/{_versionPath}/{_systemsPath}/{systemId}/{_locationsPath}/{locationId}/{_terminalsPath}/{terminalNumber}/{_maintenanceServiceStatusPath}";
        }

        /// <summary>
        /// Returns null when the service answers 404 for that terminal.
        /// </summary>
        public async Task<MaintenanceServiceStatus> GetMaintenanceServiceStatusAsync(Guid correlationId,
                                                                                     string systemId,
                                                                                     Guid locationId,
                                                                                     int terminalNumber)
        {
            var requestUri = CreateGetMaintenanceServiceStatusForTerminalUrl(systemId, locationId, terminalNumber);
            return await _httpClient.GetAsync<MaintenanceServiceStatus>(correlationId, requestUri, CancellationToken.None);
        }

        /// <summary>
        /// maxResults is always in the query. A token is appended only when it is not null, escaped
        /// so that '+', '/' or '=' arrive literally. An empty string therefore still adds an empty
        /// paginationToken parameter.
        /// </summary>
        public string GetMaintenanceServiceStatusesForSystemUrl(string systemId, int maxResults, string paginationToken)
        {
            var url = $"{_serviceBaseUrl}/{_versionPath}/{_systemsPath}/{systemId}/{_maintenanceServiceStatusPath}?maxResults={maxResults}";

            if (paginationToken != null)
            {
                url = $"{url}&paginationToken={Uri.EscapeDataString(paginationToken)}";
            }
            return url;
        }

        /// <summary>
        /// Defaults to 100 results per page. A null token leaves the parameter out.
        /// </summary>
        public async Task<MaintenanceServiceStatusPage> GetMaintenanceServiceStatusesAsync(
            Guid correlationId,
            string systemId,
            int maxResults = 100,
            string paginationToken = null)
        {
            var requestUri = GetMaintenanceServiceStatusesForSystemUrl(systemId, maxResults, paginationToken);

            return await _httpClient.GetAsync<MaintenanceServiceStatusPage>(correlationId, requestUri, CancellationToken.None);
        }

        public string CreatePingUrl(Guid locationId, int terminalNumber)
        {
            return $"{_serviceBaseUrl}/{_versionPath}/{_locationsPath}/{locationId}/{_terminalsPath}/{terminalNumber}/ping";
        }

        /// <summary>
        /// Posts with a null payload, so no body is sent. It is the only call in this class that
        /// passes systemId on as the systemid request header.
        /// </summary>
        public async Task<HealthCheckStatus> PingAsync(Guid correlationId, Guid locationId, int terminalNumber, string systemId)
        {
            var requestUri = CreatePingUrl(locationId, terminalNumber);

            return await _httpClient.PostAsync<object, HealthCheckStatus>(correlationId, requestUri, null, CancellationToken.None, systemId);
        }
    }
}
