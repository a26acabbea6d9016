/*
 * Builds order data feed publishers from a downloaded configuration and the terminal's client
 * interface. It resolves a logger factory from the application's service provider and creates
 * separate loggers for the AWS client provider and the publisher. Both are given options holding
 * the stream, bucket, region, location and an unlimited retry count. Credentials are not fixed
 * when the options are built; instead the options carry a callback that copies whatever the
 * assumed credentials service holds each time it runs.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Par.Banzai.DalneTo.Publisher;
using Pos.InStoreClientService.Message;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Windows;

namespace Pos.Register.DataPublisher.Factory
{
    /// <summary>
    /// This factory is utilized to return broadly available Data Feed Publisher Interfaces.
    /// </summary>
    public class DataFeedPublisherFactory : IDataFeedPublisherFactory
    {
        /// <summary>
        /// Builds a new object from the access key, secret key and session token. When the service
        /// is not registered or has no credentials yet, it returns an empty credentials object
        /// instead of null.
        /// </summary>
        private AwsCredentials AwsCredentialsProvider()
        {
            var credentials = PosApp.ServiceProvider.GetService<IAssumedAwsCredentialsService>()?.CurrentAwsCredentials;
            if (credentials == null)
            {
                return new AwsCredentials();
            }

            return new AwsCredentials
            {
                AccessKey = credentials.AccessKey,
                SecretKey = credentials.SecretKey,
                SessionToken = credentials.SessionToken,
            };
        }

        /// <summary>
        /// The business date is read through a lambda each time it is needed rather than captured
        /// now, and the region string is resolved to an endpoint with GetBySystemName.
        /// </summary>
        private IOptions<OrderDataFeedPublisherOptions> GetOptions(OrderDataFeedConfiguration configuration, IClientInterface clientInterface)
        {
            // Each call builds a new options instance; GetOrderDataFeedPublisher calls this twice,
            // so the client provider and the publisher get separate but equal options.
            return Microsoft.Extensions.Options.Options.Create(new OrderDataFeedPublisherOptions
            {
                KinesisStreamName = configuration.KinesisStreamName,
                LocationId = clientInterface.LocationId,
                BusinessDateProvider = () => clientInterface.GetDataSet().BusinessDate,
                Region = Amazon.RegionEndpoint.GetBySystemName(configuration.Region),
                MaxRetryAttempts = int.MaxValue,
                S3BucketName = configuration.S3BucketName,
                AwsCredentialsProvider = AwsCredentialsProvider
            });
        }

        public IOrderDataFeedPublisher GetOrderDataFeedPublisher(OrderDataFeedConfiguration configuration, IClientInterface clientInterface)
        {
            // The logger factory is resolved from the service provider on every call, and the
            // loggers below depend on it being registered.
            var loggerFactory = PosApp.ServiceProvider.GetService<ILoggerFactory>();
            var awsClientProviderLogger = loggerFactory.CreateLogger<AwsClientProvider>();
            var orderDataFeedPublisherLogger = loggerFactory.CreateLogger<OrderDataFeedPublisher>();

            var awsClientProvider =
                new AwsClientProvider(GetOptions(configuration, clientInterface), awsClientProviderLogger);

            return new OrderDataFeedPublisher(GetOptions(configuration, clientInterface), awsClientProvider,
                orderDataFeedPublisherLogger);
        }
    }
}
