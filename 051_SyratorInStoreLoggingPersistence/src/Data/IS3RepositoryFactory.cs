using Amazon.Extensions.NETCore.Setup;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Factory for creating S3Repository instances
    /// </summary>
    public interface IS3RepositoryFactory
    {
        /// <summary>
        /// Create an instance of S3Repository
        /// </summary>
        /// <param name="bucketName">S3 bucket name.</param>
        /// <param name="awsOptionsWithoutProxy">Optional AWSOptions to create S3Repository without proxy.</param>
        /// <exception cref="System.ArgumentException">
        /// Throws if bucketName is null or empty.
        /// </exception>
        /// <returns>S3 Repository Instance</returns>
        IS3Repository Create(string bucketName, AWSOptions awsOptionsWithoutProxy = null);
    }
}
