using Amazon.Extensions.NETCore.Setup;
using Syrator.InStore.Logging.Persistence.Data;

namespace Syrator.InStore.Logging.Persistence.Services
{
    /// <summary>
    /// Factory for creating S3 Logging Services
    /// </summary>
    public interface IS3LoggingPersistenceServiceFactory
    {
        /// <summary>
        /// Validates the system and bucket names. A null awsOptionsWithoutProxy gives a proxy-only
        /// repository.
        /// </summary>
        IS3LoggingPersistenceService Create(string systemName, string bucketName, AWSOptions  awsOptionsWithoutProxy = null);
    }
}
