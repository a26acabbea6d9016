/*
 * Shared in-memory store for the three values the refreshers pull from the host: AWS credentials,
 * the Data Feed configuration and the feature flag. Refreshers write through the mutable
 * interface, readers see the same values through the read-only and status interfaces, and
 * IsEnabled combines all three.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Holds the latest values the refreshers read from the host; the feed is enabled only while
    /// it has credentials, the feature flag is on and the configuration is enabled.
    /// </summary>
    internal class ExternalConfigurationProvider : IExternalConfigurationProvider, IMutableExternalConfigurationProvider, IDataFeedStatus
    {
        private const int LogEventId = LogEventIds.ExternalConfigurationProvider;

        private readonly ILogger<ExternalConfigurationProvider> _logger;
        /// <summary>
        /// Volatile so a write on one thread is seen by readers on others; each setter replaces a
        /// whole reference or bool, never a part of one.
        /// </summary>
        private volatile AwsCredentials? _awsCredentials;
        private volatile DataFeedConfiguration? _dataFeedConfiguration;
        private volatile bool _featureFlagValue;

        public ExternalConfigurationProvider(ILogger<ExternalConfigurationProvider> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public AwsCredentials? AwsCredentials => _awsCredentials;

        public DataFeedConfiguration? DataFeedConfiguration => _dataFeedConfiguration;

        public bool FeatureFlagValue => _featureFlagValue;

        /// <summary>
        /// All three must hold at once: credentials present and the flag true but a configuration
        /// with IsEnabled false, or none stored yet, gives false. Each field is read separately, so
        /// the result is not one atomic snapshot.
        /// </summary>
        public bool IsEnabled => _awsCredentials != null && _featureFlagValue && _dataFeedConfiguration?.IsEnabled == true;

        public void SetAwsCredentials(AwsCredentials credentials)
        {
            _awsCredentials = credentials;
            _logger.LogDebug(LogEventId, "AWS credentials updated.");
        }

        public void SetDataFeedConfiguration(DataFeedConfiguration configuration)
        {
            _dataFeedConfiguration = configuration;
            _logger.LogDebug(LogEventId + 1, "Data Feed configuration updated.");
        }

        public void SetFeatureFlagValue(bool featureFlagValue)
        {
            _featureFlagValue = featureFlagValue;
            _logger.LogDebug(LogEventId + 2, "Data Feed feature flag set to {FeatureFlagValue}.", featureFlagValue);
        }
    }
}
