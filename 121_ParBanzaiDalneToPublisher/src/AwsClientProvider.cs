/*
 * Builds one S3 client and one Kinesis client from credentials that the configured delegate
 * supplies, and caches them. Both clients are rebuilt only when the access key, secret key or
 * session token changes. The credentials last used are kept so the next call can compare against
 * them.
 */
using System;
using Amazon.Kinesis;
using Amazon.S3;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.Banzai.DalneTo.Publisher
{
    public class AwsClientProvider : IAwsClientProvider
    {
        private readonly ILogger<AwsClientProvider> _logger;
        private readonly OrderDataFeedPublisherOptions _options;
        /// <summary>
        /// Credentials the cached clients were last built or confirmed with. Null until the first
        /// call that has non-blank keys.
        /// </summary>
        private AwsCredentials _activeAwsCredentials;
        private IAmazonKinesis _amazonKinesisClient;
        private IAmazonS3 _amazonS3Client;

        public AwsClientProvider(IOptions<OrderDataFeedPublisherOptions> options, ILogger<AwsClientProvider> logger)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public (IAmazonS3 AmazonS3Client, IAmazonKinesis AmazonKinesisClient) GetAwsClients()
        {
            // The delegate runs on every call, so rotated or refreshed credentials are picked up
            // without a restart.
            var awsCredentials = _options.AwsCredentialsProvider();

            if (awsCredentials == null) throw new ArgumentNullException(nameof(awsCredentials));
            // A blank access or secret key returns whatever clients are cached. Before any
            // successful build that is (null, null), which the publisher reports as a failure.
            if (string.IsNullOrWhiteSpace(awsCredentials.AccessKey) ||
                string.IsNullOrWhiteSpace(awsCredentials.SecretKey))
                return (_amazonS3Client, _amazonKinesisClient);

            // The null-client checks short-circuit before _activeAwsCredentials is read, so the
            // first call never compares against an unset value.
            if (_amazonS3Client == null || _amazonKinesisClient == null ||
                _activeAwsCredentials.AccessKey != awsCredentials.AccessKey ||
                _activeAwsCredentials.SecretKey != awsCredentials.SecretKey ||
                _activeAwsCredentials.SessionToken != awsCredentials.SessionToken)
                try
                {
                    // Without a session token the clients use long-term keys; with one, they use
                    // temporary session credentials.
                    if (string.IsNullOrWhiteSpace(awsCredentials.SessionToken))
                    {
                        _amazonS3Client = new AmazonS3Client(awsCredentials.AccessKey, awsCredentials.SecretKey,
                            _options.Region);
                        _amazonKinesisClient = new AmazonKinesisClient(awsCredentials.AccessKey, awsCredentials.SecretKey,
                            _options.Region);
                    }
                    else
                    {
                        _amazonS3Client = new AmazonS3Client(awsCredentials.AccessKey, awsCredentials.SecretKey,
                            awsCredentials.SessionToken, _options.Region);
                        _amazonKinesisClient = new AmazonKinesisClient(awsCredentials.AccessKey, awsCredentials.SecretKey,
                            awsCredentials.SessionToken, _options.Region);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error instantiating AWS clients.");
                    // Logged and rethrown; OrderDataFeedPublisher catches it and returns a Failure
                    // result.
                    throw;
                }

            // This is also assigned when nothing was rebuilt, since the values then already match.
            _activeAwsCredentials = awsCredentials;

            return (_amazonS3Client, _amazonKinesisClient);
        }
    }
}
