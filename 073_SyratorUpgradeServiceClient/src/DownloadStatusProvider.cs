/*
 * Reads and writes per-terminal download statuses on the upgrade service. Every URL starts from a
 * base read from configuration once in the constructor. Terminal URLs are keyed by location id and
 * terminal number, while the listing URL is keyed by system id and paged with a token. An upsert
 * either goes out directly as a PUT through JsonHttpClient, or is packaged as a legacy command
 * object holding URL, payload and system id, which this class builds but does not send.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public class DownloadStatusProvider : IDownloadStatusProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;
        private const string _downloadStatusPath = "downloadStatus";
        private const string _upsertPath = "upsertDownloadStatus";

        public DownloadStatusProvider(JsonHttpClient httpClient,
                                      IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        /// <summary>
        /// Location ids appear in the default hyphenated Guid form. Terminal 4 with the default
        /// path ends in "/terminals/4/downloadStatus".
        /// </summary>
        public string CreateBaseUrl(Guid locationId, int terminalNumber, string path = _downloadStatusPath)
        {
            return $"{_serviceBaseUrl}/v1/locations/{locationId}/terminals/{terminalNumber}/{path}";
        }

        public string CreateGetDownloadStatusesUrl(string systemId, int maxResults, string paginationToken)
        {
            var url = $"{_serviceBaseUrl}/v1/systems/{systemId}/{_downloadStatusPath}" +
                      $"?maxResults={maxResults}";

            // A null or empty token is left off. A real token is escaped so that characters such
            // as '+', '/' or '=' reach the server literally instead of changing the query.
            if (!string.IsNullOrEmpty(paginationToken))
            {
                url += $"&paginationToken={Uri.EscapeDataString(paginationToken)}";
            }

            return url;
        }

        /// <summary>
        /// Builds the legacy-format update aimed at the plain downloadStatus path and returns it
        /// without sending it. The system id travels on the command rather than in the URL.
        /// </summary>
        public MaintenanceServiceCommand<DownloadStatusLegacyUpdate> CreateUpsertDownloadStatusCommand(
            Guid correlationId,
            Guid locationId,
            int terminalNumber,
            int retriedCount,
            string status,
            string version,
            string systemId = null)
        {
            return new MaintenanceServiceCommand<DownloadStatusLegacyUpdate>
            {
                Url = CreateBaseUrl(locationId, terminalNumber, _downloadStatusPath),
                Payload = new DownloadStatusLegacyUpdate(retriedCount, status, version),
                SystemId = systemId
            };
        }

        /// <summary>
        /// Defaults to 100 results per page. maxResults is not checked here and goes into the query
        /// as given.
        /// </summary>
        public async Task<DownloadStatusPage> GetDownloadStatusesAsync(Guid correlationId,
                                                                       string systemId,
                                                                       int maxResults = 100,
                                                                       string paginationToken = null)
        {
            var requestUri = CreateGetDownloadStatusesUrl(systemId, maxResults, paginationToken);
            return await _httpClient.GetAsync<DownloadStatusPage>(correlationId, requestUri, CancellationToken.None);
        }

        /// <summary>
        /// Uses the separate upsertDownloadStatus path with PUT and the newer update type. It
        /// returns the service's DownloadStatus, or null on a 404.
        /// </summary>
        public async Task<DownloadStatus> UpsertDownloadStatusAsync(Guid correlationId,
                                                                    Guid locationId,
                                                                    int terminalNumber,
                                                                    DownloadStatusUpdate update)
        {
            var requestUri = CreateBaseUrl(locationId, terminalNumber, _upsertPath);
            return await _httpClient.PutAsync<DownloadStatusUpdate, DownloadStatus>(correlationId, requestUri, update, CancellationToken.None);
        }
    }
}
