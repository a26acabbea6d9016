using System;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Generates S3 Bucket Key
    /// </summary>
    public interface IS3EntityKeyGenerator
    {
        /// <summary>
        /// Generates key that can be used for filtering logs.
        /// </summary>
        /// <param name="locationId">Location Id where logs originate from.</param>
        /// <param name="date">Date and time when the logs were captured.</param>
        /// <param name="terminalId">Terminal Id where the logs originate from.</param>
        /// <returns>Key that can be used for filtering logs.</returns>
        string GenerateFilteringPrefix(Guid locationId, DateTime date, int? terminalId);
        /// <summary>S3 key generation.
        /// Generates key for a log entry.
        /// </summary>
        /// <param name="locationId">Location Id where logs originate from.</param>
        /// <param name="terminalId">Terminal Id where the logs originate from.</param>
        /// <param name="date">Date and time when the logs were captured.</param>
        /// <param name="applicationName">Application Name of the app..</param>
        /// <param name="logId">Log Id</param>
        /// <returns>Key for a log entry.</returns>
        string GenerateKey(Guid locationId, int terminalId, DateTime date, string applicationName, string logId);

        /// <summary>
        /// Generates key for a log entry for indexing.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="indexingSubSystemName">Indexing systems the log entries will be filtered to.</param>
        /// <returns>Key for indexing.</returns>
        string GenerateKeyForIndexing(string key, string indexingSubSystemName);
    }
}
