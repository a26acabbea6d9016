/*
 * Builds the data feed configuration for this store location from two calls to the in-store
 * frontend service client: the order data feed settings and the optional AWS override settings.
 * The client is injected after construction through SetInStoreFrontendServiceClient. Before that,
 * and on any missing, invalid or failing response, GetDataFeedConfiguration logs and returns null
 * instead of throwing. A valid result needs a stream name, region and bucket name that are not
 * blank, plus an update interval that parses as a TimeSpan. The override is attached only when
 * both its region and URL are present.
 */
using Amazon;
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Par.DalneTo.TerminalComponents;
using Pos.InStoreClientService.Message;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.DalneTo
{
    internal class DataFeedConfigurationProvider : IDataFeedConfigurationProvider, IInStoreFrontendServiceDependent
    {
        private ITerminalInStoreFrontendService? _isfsClient;
        /// <summary>
        /// Taken from the state provider once, at construction.
        /// </summary>
        private readonly Guid _locationId;
        private readonly ILogger<DataFeedConfigurationProvider> _logger;

        [ExcludeFromCodeCoverage]
        public DataFeedConfigurationProvider(IRegisterStateProvider stateProvider, ILogger<DataFeedConfigurationProvider> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _locationId = (stateProvider ?? throw new ArgumentNullException(nameof(stateProvider))).LocationId;
        }

        public DataFeedConfiguration? GetDataFeedConfiguration()
        {
            try
            {
                if (_isfsClient is null)
                {
                    _logger.LogWarning("ISFS client is not set.");
                    return null;
                }

                var config = _isfsClient.GetOrderDataFeedConfiguration(new OrderDataFeedConfigurationRequest(_locationId));

                if (config is null)
                {
                    _logger.LogWarning("The ISFS did not return a data feed configuration.");
                    return null;
                }

                // All four checks must pass. For example, an UpdateInterval of "00:05:00" parses
                // to five minutes, while a blank Region or an interval that does not parse rejects
                // the whole response.
                if (string.IsNullOrWhiteSpace(config.KinesisStreamName) || string.IsNullOrWhiteSpace(config.Region)
                    || string.IsNullOrWhiteSpace(config.S3BucketName) || !TimeSpan.TryParse(config.UpdateInterval, out var updateInterval))
                {
                    _logger.LogWarning("The ISFS did not return a valid data feed configuration.");
                    return null;
                }

                var awsOverrideConfiguration = (AwsOverrideConfiguration?)null;
                // Reached only after the main settings are valid. A null response, or a blank
                // region or URL, leaves the override unset rather than failing.
                var awsOverridesConfiguration = _isfsClient.GetAwsOverridesConfiguration();

                if (awsOverridesConfiguration is not null && !string.IsNullOrWhiteSpace(awsOverridesConfiguration.DataFeedOverrideRegion)
                    && !string.IsNullOrWhiteSpace(awsOverridesConfiguration.DataFeedOverrideUrl))
                {
                    awsOverrideConfiguration = new AwsOverrideConfiguration(awsOverridesConfiguration.DataFeedOverrideRegion, awsOverridesConfiguration.DataFeedOverrideUrl);
                }

                // The region name is resolved through the AWS SDK's RegionEndpoint lookup, and any
                // exception from it lands in the catch below.
                return awsOverrideConfiguration is not null
                    ? new DataFeedConfiguration(config.IsEnabled, config.KinesisStreamName, config.S3BucketName, RegionEndpoint.GetBySystemName(config.Region), updateInterval, awsOverrideConfiguration)
                    : new DataFeedConfiguration(config.IsEnabled, config.KinesisStreamName, config.S3BucketName, RegionEndpoint.GetBySystemName(config.Region), updateInterval);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error retrieving data feed configuration from the ISFS.");
                return null;
            }
        }

        public void SetInStoreFrontendServiceClient(ITerminalInStoreFrontendService client)
        {
            _isfsClient = client;
        }
    }
}
