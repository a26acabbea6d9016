/*
 * Copies the Data Feed feature flag from the injected provider into the mutable external
 * configuration on each call to RefreshConfigurationAsync, returning a completed task with true on
 * success. Its timings come from the same ConfigurationRefresherOptions as the configuration
 * refresher.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Reads the Data Feed feature flag from the host's provider and keeps it in the external configuration.
    /// </summary>
    internal class FeatureFlagRefresher : IConfigurationRefresher
    {
        private const int LogEventId = LogEventIds.FeatureFlagRefresher;

        private readonly IMutableExternalConfigurationProvider _configuration;
        private readonly ILogger<FeatureFlagRefresher> _logger;
        private readonly ConfigurationRefresherOptions _options;
        private readonly IDataFeedFeatureFlagProvider _provider;

        public FeatureFlagRefresher(IOptions<ConfigurationRefresherOptions> options, IDataFeedFeatureFlagProvider provider,
            IMutableExternalConfigurationProvider configuration, ILogger<FeatureFlagRefresher> logger)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public TimeSpan ErrorDelay => _options.ErrorDelay;

        public TimeSpan RefreshInterval => _options.RefreshInterval;

        public Task<bool> RefreshConfigurationAsync()
        {
            try
            {
                // There is no null case here: whatever bool the provider returns, including false,
                // is stored and counts as success, and a stored false turns the feed off through
                // IsEnabled.
                _configuration.SetFeatureFlagValue(_provider.GetFeatureFlagValue());
                return Task.FromResult(true);
            }
            catch (Exception exception)
            {
                // On an exception nothing is stored, so the previous flag value stays in effect;
                // the error is logged and false returned.
                _logger.LogError(LogEventId + 1, exception, "Error refreshing the Data Feed feature flag.");
                return Task.FromResult(false);
            }
        }
    }
}
