/*
 * Pulls the Data Feed configuration from the injected provider and stores it in the mutable
 * external configuration, reporting success as a completed task of bool. The work is synchronous;
 * the task only fits the refresher interface. The error delay and refresh interval it exposes come
 * straight from the shared refresher options.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Reads Data Feed configuration from the host's provider and keeps it in the external configuration;
    /// a null answer counts as a failure and keeps the last value.
    /// </summary>
    internal class DataFeedConfigurationRefresher : IConfigurationRefresher
    {
        private const int LogEventId = LogEventIds.DataFeedConfigurationRefresher;

        private readonly IMutableExternalConfigurationProvider _configuration;
        private readonly ILogger<DataFeedConfigurationRefresher> _logger;
        private readonly ConfigurationRefresherOptions _options;
        private readonly IDataFeedConfigurationProvider _provider;

        public DataFeedConfigurationRefresher(IOptions<ConfigurationRefresherOptions> options, IDataFeedConfigurationProvider provider,
            IMutableExternalConfigurationProvider configuration, ILogger<DataFeedConfigurationRefresher> logger)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Both timings come from the same ConfigurationRefresherOptions that FeatureFlagRefresher
        /// reads, so the two refreshers expose the same schedule.
        /// </summary>
        public TimeSpan ErrorDelay => _options.ErrorDelay;

        public TimeSpan RefreshInterval => _options.RefreshInterval;

        public Task<bool> RefreshConfigurationAsync()
        {
            try
            {
                var value = _provider.GetDataFeedConfiguration();
                // A null result is not stored, so the last configuration set stays in effect;
                // false reports the refresh as failed.
                if (value == null)
                {
                    _logger.LogWarning(LogEventId, "No Data Feed configuration available.");
                    return Task.FromResult(false);
                }

                _configuration.SetDataFeedConfiguration(value);
                return Task.FromResult(true);
            }
            catch (Exception exception)
            {
                // Any exception from the provider or the store is logged under the next event id
                // and turned into false, so a failing provider never escapes this method.
                _logger.LogError(LogEventId + 1, exception, "Error refreshing Data Feed configuration.");
                return Task.FromResult(false);
            }
        }
    }
}
