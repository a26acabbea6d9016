/*
 * Stores and lists location topology records on the upgrade service. Both operations use one URL
 * built from the configured base. POST upserts a record, and GET returns a page chosen by a result
 * limit and an optional pagination token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;
using Syrator.WebServices.Client;

namespace Syrator.UpgradeService.Client
{
    public class LocationTopologyProvider : ILocationTopologyProvider
    {
        private readonly JsonHttpClient _httpClient;
        private readonly string _serviceBaseUrl;

        public LocationTopologyProvider(JsonHttpClient httpClient,
                                        IValidatingConfigurationProvider<UpgradeServiceClientOptions> configurationProvider)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (configurationProvider == null)
                throw new ArgumentNullException(nameof(configurationProvider));

            _serviceBaseUrl = configurationProvider.GetConfiguration().UpgradeServiceUrl.TrimEnd('/', '\\');
        }

        /// <summary>
        /// The same path serves both the upsert POST and the paged GET.
        /// </summary>
        public string CreateUpsertTopologyRecordUrl()
        {
            return _serviceBaseUrl + "/v1/locationTopology";
        }

        public async Task<LocationTopologyRecord> UpsertRecordAsync(
            Guid correlationId,
            LocationTopologyRecord record)
        {
            var requestUri = CreateUpsertTopologyRecordUrl();
            // Returns the record as the service sends it back.
            return await _httpClient.PostAsync<LocationTopologyRecord, LocationTopologyRecord>(correlationId, requestUri, record, CancellationToken.None);
        }

        public async Task<LocationTopologyRecordPage> GetRecordsAsync(Guid correlationId, int maxResults, string paginationToken)
        {
            // Zero or a negative count is rejected before any request is sent.
            if (maxResults <= 0)
            {
                throw new ArgumentException($"{nameof(maxResults)} should be greater than 0.");
            }

            var urlBuilder = new UrlBuilder(CreateUpsertTopologyRecordUrl());
            urlBuilder.AddParameter("maxResults", maxResults);

            // Only a null token is left off. An empty string is still handed to the builder as a
            // parameter.
            if (paginationToken != null)
            {
                urlBuilder.AddParameter("paginationToken", paginationToken);
            }

            var requestUri = urlBuilder.Build();

            // A 404 returns null, not an empty page.
            return await _httpClient.GetAsync<LocationTopologyRecordPage>(correlationId, requestUri, CancellationToken.None);
        }
    }
}
