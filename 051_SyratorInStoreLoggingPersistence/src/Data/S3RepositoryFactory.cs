using Amazon.Extensions.NETCore.Setup;
using Amazon.S3;
using Amazon.S3.Transfer;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Repository Factory for S3Repository
    /// </summary>
    public class S3RepositoryFactory : IS3RepositoryFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Create an instance of S3RepositoryFactory
        /// </summary>
        /// <param name="serviceProvider">IServiceProvider from which AmazonS3Client will be sourced from. 
        /// Currently the AmazonS3Client obtained from this will use the default/AWS Credential profiles as specified from overriden configurations. 
        /// The TransferUtility built from this client is always used as the proxied fallback. If the AWSOptions is provided,
        /// a proxyless TransferUtility is created with the clientConfig. It is used only if proxy cannot be used due to limitation 
        /// in AMI for syrator pos.
        /// </param>
        /// <param name="loggerFactory">Factory for logger instance.</param>
        /// <exception cref="ArgumentNullException">
        /// Throws if loggerFactory is null or serviceProvider is null.
        /// </exception>
        public S3RepositoryFactory(IServiceProvider serviceProvider, ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));          
            _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        /// <summary>
        /// Create an instance of S3Repository
        /// </summary>
        /// <param name="bucketName">S3 bucket name.</param>
        /// <param name="awsOptionsWithoutProxy">Optional AWSOptions to create S3Repository without proxy.</param>
        /// <exception cref="ArgumentException">
        /// Throws if bucketName is null or empty.
        /// </exception>
        /// <returns>S3 Repository Instance</returns>
        public IS3Repository Create(string bucketName, AWSOptions awsOptionsWithoutProxy = null)
        {
            // GetService returns null if IAmazonS3 is not registered. AddS3LoggingPersistence
            // registers it.
            var client = (IAmazonS3)_serviceProvider.GetService(typeof(IAmazonS3));
            var proxyTransferUtility = new TransferUtility(client);
            TransferUtility noProxyTransferUtility;

            try
            {
                // Options without credentials are ignored, so only the proxied client is used.
                if (awsOptionsWithoutProxy != null && awsOptionsWithoutProxy.Credentials != null)
                {
                    // Builds a separate client from the given options; that client is used for the
                    // direct path.
                    var config = awsOptionsWithoutProxy.CreateServiceClient<IAmazonS3>();
                    noProxyTransferUtility = new TransferUtility(config);
                    return new S3Repository(client, noProxyTransferUtility, proxyTransferUtility, bucketName, _loggerFactory.CreateLogger<S3Repository>());
                }
            }
            catch (Exception ex)
            {
                // If building the direct client fails, the repository is still created but uploads
                // go only through the proxy.
                _loggerFactory.CreateLogger<S3RepositoryFactory>().LogError(ex, "Failed to create TransferUtility with AWSOptions passed in for S3Repository. Skip creating the object.");
            }

            return new S3Repository(client, null, proxyTransferUtility, bucketName, _loggerFactory.CreateLogger<S3Repository>());
        }
    }
}
