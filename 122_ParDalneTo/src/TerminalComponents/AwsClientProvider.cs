/*
 * Supplies an S3 client and a Kinesis client built from externally provided credentials and
 * data-feed settings, and reuses them until those settings change. GetAwsClients reads the current
 * credentials and configuration on every call and compares them field by field with the snapshot
 * kept in _activeConfiguration. On a match it returns the cached pair. Otherwise it calls
 * CreateAwsClients, which overwrites both client fields, and then records a new snapshot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Amazon;
using Amazon.Kinesis;
using Amazon.S3;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    internal class AwsClientProvider : IAwsClientProvider
    {
        private const int LogEventId = 25020;
        /// <summary>
        /// Holds the credentials, region and Kinesis override that the cached clients were built
        /// from, as Item1, Item2 and Item3. It is null until the first build finishes.
        /// </summary>
        private (AwsCredentials, RegionEndpoint, AwsOverrideConfiguration)? _activeConfiguration;
        private IAmazonKinesis? _amazonKinesisClient;
        private IAmazonS3? _amazonS3Client;
        private readonly IExternalConfigurationProvider _configurationProvider;
        private readonly ILogger<AwsClientProvider> _logger;

        [ExcludeFromCodeCoverage]
        public AwsClientProvider(IExternalConfigurationProvider configurationProvider, ILogger<AwsClientProvider> logger)
        {
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private void CreateAwsClients(AwsCredentials awsCredentials, DataFeedConfiguration dataFeedConfiguration)
        {
            // The S3 client gets only the region; the Kinesis override settings are not applied to
            // it.
            AmazonS3Client CreateS3Client()
            {
                // A session token selects the constructor overload that takes temporary
                // credentials. A null, empty or whitespace-only token falls back to access key and
                // secret only.
                if (!string.IsNullOrWhiteSpace(awsCredentials.SessionToken))
                {
                    return new AmazonS3Client(awsCredentials.AccessKey, awsCredentials.SecretKey, awsCredentials.SessionToken, dataFeedConfiguration.Region);
                }

                return new AmazonS3Client(awsCredentials.AccessKey, awsCredentials.SecretKey, dataFeedConfiguration.Region);
            }

            AmazonKinesisClient CreateKinesisClient()
            {
                var config = new AmazonKinesisConfig
                {
                    RegionEndpoint = dataFeedConfiguration.Region
                };

                // When an override is present, its authentication region and service URL are set
                // on the Kinesis config, which affects the Kinesis client alone.
                if (dataFeedConfiguration.KinesisOverrideConfiguration != null)
                {
                    config.AuthenticationRegion = dataFeedConfiguration.KinesisOverrideConfiguration.AuthenticationRegion;
                    config.ServiceURL = dataFeedConfiguration.KinesisOverrideConfiguration.ServiceUrl;
                }

                if (!string.IsNullOrWhiteSpace(awsCredentials.SessionToken))
                {
                    return new AmazonKinesisClient(awsCredentials.AccessKey, awsCredentials.SecretKey, awsCredentials.SessionToken, config);
                }

                return new AmazonKinesisClient(awsCredentials.AccessKey, awsCredentials.SecretKey, config);
            }

            _amazonS3Client = CreateS3Client();
            _amazonKinesisClient = CreateKinesisClient();
            _logger.LogInformation(LogEventId, "AWS clients created successfully.");
        }

        public (IAmazonS3 amazonS3Client, IAmazonKinesis kinesisClient) GetAwsClients()
        {
            // Credentials and configuration are read again on every call, so values changed by the
            // external provider apply on the next request.
            var awsCredentials = _configurationProvider.AwsCredentials;

            if (awsCredentials == null)
            {
                throw new InvalidOperationException("AWS credentials are not available.");
            }

            var dataFeedConfiguration = _configurationProvider.DataFeedConfiguration;

            if (dataFeedConfiguration == null)
            {
                throw new InvalidOperationException("Data Feed configuration is not available.");
            }

            // Reuse needs both clients and the snapshot to exist and every compared value to
            // match. The override fields are compared through null-conditional access, so a
            // missing override on both sides counts as equal (null == null). For example, a
            // refreshed session token with the same key, secret and region fails the check and
            // causes a rebuild.
            if (_amazonS3Client != null &&
                _amazonKinesisClient != null &&
                _activeConfiguration != null &&
                _activeConfiguration.Value.Item1.AccessKey == awsCredentials.AccessKey &&
                _activeConfiguration.Value.Item1.SecretKey == awsCredentials.SecretKey &&
                _activeConfiguration.Value.Item1.SessionToken == awsCredentials.SessionToken &&
                _activeConfiguration.Value.Item2 == dataFeedConfiguration.Region &&
                _activeConfiguration.Value.Item3?.AuthenticationRegion == dataFeedConfiguration.KinesisOverrideConfiguration?.AuthenticationRegion &&
                _activeConfiguration.Value.Item3?.ServiceUrl == dataFeedConfiguration.KinesisOverrideConfiguration?.ServiceUrl)
            {
                return (_amazonS3Client, _amazonKinesisClient);
            }

            // The snapshot is recorded only after both clients are built, so if creation throws,
            // the previous snapshot stays in place.
            CreateAwsClients(awsCredentials, dataFeedConfiguration);
            _activeConfiguration = (awsCredentials, dataFeedConfiguration.Region, dataFeedConfiguration.KinesisOverrideConfiguration);

            // The null-forgiving operators hold because CreateAwsClients either assigns both
            // fields or throws.
            return (_amazonS3Client!, _amazonKinesisClient!);
        }
    }
}
