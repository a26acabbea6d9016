using Amazon.Extensions.NETCore.Setup;
using Syrator.InStore.Logging.Persistence.Data;
using System;

namespace Syrator.InStore.Logging.Persistence.Services
{
    /// <summary>
    /// Factory for S3LoggingPersistenceService
    /// </summary>
    public class S3LoggingPersistenceServiceFactory: IS3LoggingPersistenceServiceFactory
    {
        private readonly ICompressor _compressor;
        private readonly Func<string, IS3EntityKeyGeneratorFactory> _s3EntityKeyGeneratorFactory;
        private readonly IS3RepositoryFactory _s3RepositoryFactory;

        /// <summary>
        /// Creates an instance of S3LoggingPersistenceServiceFactory
        /// </summary>
        /// <param name="s3EntityDomainScopeKeyGeneratorFactory">Function that returns an IS3EntityKeyGeneratorFactory.</param>
        /// <param name="s3RepositoryFactory">Repository factory to create S3 Repository.</param>
        /// <param name="compressor">To compress body content.</param>
        public S3LoggingPersistenceServiceFactory(Func<string, IS3EntityKeyGeneratorFactory> s3EntityDomainScopeKeyGeneratorFactory, IS3RepositoryFactory s3RepositoryFactory, ICompressor compressor)
        {
            // The function is kept and called per Create, so each system name gets its own key
            // generator factory.
            _s3EntityKeyGeneratorFactory = s3EntityDomainScopeKeyGeneratorFactory ?? throw new ArgumentNullException(nameof(s3EntityDomainScopeKeyGeneratorFactory));
            _s3RepositoryFactory = s3RepositoryFactory ?? throw new ArgumentNullException(nameof(s3RepositoryFactory));
            _compressor = compressor ?? throw new ArgumentNullException(nameof(compressor));
        }

        /// <summary>
        /// Create an instance of S3LoggingPersistenceService
        /// </summary>
        /// <param name="systemName">The name of the system that is logging the data</param>
        /// <param name="bucketName">S3 bucket name.</param>
        /// <param name="awsOptionsWithoutProxy">AWSOptions is used to create TransferUtility without proxy </param>
        /// <returns>Instance of S3LoggingPersistenceService</returns>
        /// <exception cref="ArgumentNullException">
        /// When systemName is null or bucketName is null.
        /// </exception>
        public IS3LoggingPersistenceService Create(string systemName, string bucketName, AWSOptions awsOptionsWithoutProxy = null)
        {
            // Empty strings are rejected as well as null, even though both cases throw
            // ArgumentNullException.
            if (string.IsNullOrEmpty(systemName))
            {
                throw new ArgumentNullException(nameof(systemName));
            }

            if (string.IsNullOrEmpty(bucketName))
            {
                throw new ArgumentNullException(nameof(bucketName));
            }
            // Repository and key generator are built fresh per call; the compressor is shared by
            // every service this factory creates.
            return new S3LoggingPersistenceService(_s3RepositoryFactory.Create(bucketName, awsOptionsWithoutProxy), _s3EntityKeyGeneratorFactory(systemName), _compressor);
        }
    }
}
