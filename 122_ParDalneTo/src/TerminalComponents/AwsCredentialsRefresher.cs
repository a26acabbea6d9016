/*
 * Acts as one refresher for the background refresh loop. It reads credentials synchronously and
 * wraps every outcome in an already completed task. The returned bool tells the loop whether to
 * wait RefreshInterval or ErrorDelay before the next call. No exception escapes, so a failing
 * provider does not stop the loop.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Reads AWS credentials from the host's provider and keeps it in the external configuration;
    /// a null answer counts as a failure and keeps the last value.
    /// </summary>
    internal class AwsCredentialsRefresher : IConfigurationRefresher
    {
        private const int LogEventId = LogEventIds.AwsCredentialsRefresher;

        private readonly IMutableExternalConfigurationProvider _configuration;
        private readonly ILogger<AwsCredentialsRefresher> _logger;
        private readonly ConfigurationRefresherOptions _options;
        private readonly IDataFeedAwsCredentialsProvider _provider;

        public AwsCredentialsRefresher(IOptions<ConfigurationRefresherOptions> options, IDataFeedAwsCredentialsProvider provider,
            IMutableExternalConfigurationProvider configuration, ILogger<AwsCredentialsRefresher> logger)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Both delays come from the options, read once in the constructor.
        /// </summary>
        public TimeSpan ErrorDelay => _options.ErrorDelay;

        public TimeSpan RefreshInterval => _options.RefreshInterval;

        public Task<bool> RefreshConfigurationAsync()
        {
            try
            {
                var value = _provider.GetAwsCredentials();
                if (value == null)
                {
                    _logger.LogWarning(LogEventId, "No AWS credentials available.");
                    // Returning false makes the next attempt come after ErrorDelay, and the
                    // credentials stored earlier stay in place.
                    return Task.FromResult(false);
                }

                // The configuration is changed only after a non-null answer.
                _configuration.SetAwsCredentials(value);
                return Task.FromResult(true);
            }
            catch (Exception exception)
            {
                // An exception turns into false, exactly like a null answer, so the loop keeps
                // running and retries after ErrorDelay.
                _logger.LogError(LogEventId + 1, exception, "Error refreshing AWS credentials.");
                return Task.FromResult(false);
            }
        }
    }
}
