using System;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Factory for S3EntityKeyGenerator
    /// </summary>
    public class S3EntityKeyGeneratorFactory : IS3EntityKeyGeneratorFactory
    {
        private readonly string _systemName;

        /// <summary>
        /// Creates an instance of S3EntityKeyGeneratorFactory
        /// </summary>
        /// <param name="systemName">The name of the system that is logging the data</param>
        public S3EntityKeyGeneratorFactory(string systemName)
        {
            // Only null or empty is checked here; cleansing and the final check happen in the
            // generator on each Create.
            if (string.IsNullOrEmpty(systemName))
            {
                throw new ArgumentException(nameof(systemName));
            }
            _systemName = systemName;
        }

        /// <summary>
        /// Create instance of S3EntityKeyGenerator
        /// </summary>
        /// <returns>S3EntityKeyGenerator</returns>
        public IS3EntityKeyGenerator Create()
        {
            // A new generator per call, so a name that cleanses to empty throws here rather than
            // in the constructor.
            return new S3EntityKeyGenerator(_systemName);
        }
    }
}
