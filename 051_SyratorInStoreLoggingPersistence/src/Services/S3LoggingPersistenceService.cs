using Syrator.InStore.Logging.Persistence.Data;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.Persistence.Services
{
    /// <summary>
    /// Provides persistence service for data based on S3.
    /// </summary>
    public class S3LoggingPersistenceService : IS3LoggingPersistenceService
    {
        private readonly ICompressor _compressor;
        private readonly IS3EntityKeyGeneratorFactory _s3EntityKeyGeneratorFactory;
        private readonly IS3Repository _s3Repository;

        /// <summary>
        /// Creates an instance of S3LoggingPersistenceService
        /// </summary>
        /// <param name="s3Repository">S3 repository interacts with S3.</param>
        /// <param name="s3EntityKeyGeneratorFactory">Key generator factory for obtaining default S3 entity key generator and additional key generators for other processes.</param>
        /// <param name="compressor">Compresses the data before persisting to s3.</param>
        /// <exception cref="ArgumentNullException">When any null parameters are passed in.</exception>
        public S3LoggingPersistenceService(IS3Repository s3Repository, IS3EntityKeyGeneratorFactory s3EntityKeyGeneratorFactory, ICompressor compressor)
        {
            // All three dependencies are required; null fails at construction rather than on first
            // use.
            _s3Repository = s3Repository ?? throw new ArgumentNullException(nameof(s3Repository));
            _s3EntityKeyGeneratorFactory = s3EntityKeyGeneratorFactory ?? throw new ArgumentNullException(nameof(s3EntityKeyGeneratorFactory));
            _compressor = compressor ?? throw new ArgumentNullException(nameof(compressor));
        }

        /// <summary>
        /// Persists the object in S3 - supports large objects
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="terminalId">Terminal Id where the log originates from.</param>
        /// <param name="date"></param>
        /// <param name="applicationName"></param>
        /// <param name="logId"></param>
        /// <param name="logSerializer">Serializer to transform this object to JSON and persist in S3.</param>
        /// <returns>True : when data is put to S3 successfully. Otherwise false.</returns>
        public async Task<bool> MultiPartPutAsync(Guid locationId, int terminalId, DateTime date, 
            string applicationName, string logId,
            Func<Stream> logSerializer)
        {
            // Throws ArgumentException when the application name or log id is empty once special
            // characters are removed.
            var key = _s3EntityKeyGeneratorFactory.Create().GenerateKey(locationId, terminalId, date, applicationName, logId);

            // The log stream is disposed when the upload finishes, whether it succeeds or fails.
            using (var logStream = logSerializer.Invoke())
            {
                // Compression runs inside the repository's serializer callback, so it runs only
                // when the upload starts.
                return await _s3Repository.MultiPartPutAsync(key,
                    () => _compressor.Compress(logStream)
                );
            }
        }

        /// <summary>
        /// Once a batch of files is processed and is ready to be available for querying via the search API, calling this method
        /// copies all log entries matching the location, date and terminal to keys under the indexing subsystem name
        /// so that the indexing subsystem can pick them up.
        /// </summary>
        /// <param name="indexingSubSystemName">Indexing Subsystem that logs will be filtered to.</param>
        /// <param name="locationId"></param>
        /// <param name="date"></param>
        /// <param name="terminalId"></param>
        /// <returns></returns>
        public async Task<bool> RequestForIndexingAsync(string indexingSubSystemName, Guid locationId, DateTime date, int? terminalId)
        {
            // One generator serves both the listing prefix and the destination keys, so both use
            // the same system name.
            var keyGenerator = _s3EntityKeyGeneratorFactory.Create();
            var key = keyGenerator.GenerateFilteringPrefix(locationId,date, terminalId);
            // When listing fails the repository returns an empty list, so this method then returns
            // true having copied nothing.
            var allObjectKeys = await _s3Repository.GetObjectKeysAsync(key);
            foreach (var sourceKey in allObjectKeys)
            {
                var destinationKey = keyGenerator.GenerateKeyForIndexing(sourceKey, indexingSubSystemName);
                // Stops at the first failed copy. Keys copied before that point stay in place, and
                // a retry copies them again over the same destination keys.
                if (!await _s3Repository.CopyAsync(sourceKey, destinationKey))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
