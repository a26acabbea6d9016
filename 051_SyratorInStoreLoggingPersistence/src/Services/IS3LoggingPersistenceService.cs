using System;
using System.IO;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.Persistence.Services
{
    /// <summary>
    /// Service for Persisting Data
    /// </summary>
    public interface IS3LoggingPersistenceService
    {
        /// <summary>
        /// Persists the object in S3 - supports large objects
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="terminalId"></param>
        /// <param name="date"></param>
        /// <param name="applicationName"></param>
        /// <param name="logId"></param>
        /// <param name="logSerializer">Serializer to transform this object to JSON and persist in S3.</param>
        /// <returns>True : when data is put to S3 successfully. Otherwise false.</returns>
        Task<bool> MultiPartPutAsync(Guid locationId, int terminalId, DateTime date, string applicationName, string logId,
            Func<Stream> logSerializer);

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
        Task<bool> RequestForIndexingAsync(string indexingSubSystemName, Guid locationId, DateTime date, int? terminalId);
    }
}
