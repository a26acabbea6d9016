using System;
using System.Linq;
using System.Text;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Implementation of IS3EntityKeyGenerator; builds S3 keys from the system name and log attributes.
    /// </summary>
    public class S3EntityKeyGenerator: IS3EntityKeyGenerator
    {
        /// <summary>
        /// These characters are stripped from every key segment that goes through Cleanse.
        /// </summary>
        private static readonly char[] _specialCharacters = { '\\', '{', '}', '%', ']', '[', '#', '<', '>', '|', '"' };

        private readonly string _systemName;

        /// <summary>
        /// Creates an instance of S3EntityKeyGenerator
        /// </summary>
        /// <param name="systemName">The name of the system that is logging the data</param>
        public S3EntityKeyGenerator(string systemName)
        {
            // A system name made only of special characters cleanses to empty and is rejected.
            var cleansed = Cleanse(systemName);
            if (string.IsNullOrEmpty(cleansed))
            {
                throw new ArgumentException(nameof(systemName));
            }

            _systemName = cleansed;
        }

        /// <summary>
        /// Removes special characters and turns null into an empty string; it never throws.
        /// </summary>
        private string Cleanse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            var cleansed = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (!_specialCharacters.Contains(c))
                {
                    cleansed.Append(c);
                }
            }

            return cleansed.ToString();
        }

        /// <summary>
        /// Generates key that can be used for filtering logs.
        /// </summary>
        /// <param name="locationId">Location Id where logs originate from.</param>
        /// <param name="date">Date and time when the logs were captured.</param>
        /// <param name="terminalId">Terminal Id where the logs originate from.</param>
        /// <returns>Key that can be used for filtering logs.</returns>
        public string GenerateFilteringPrefix(Guid locationId, DateTime date, int? terminalId)
        {
            // The format is "{system}/{32 hex digits without dashes}/MM-dd-yyyy/". The time of day
            // never appears because only the date is formatted.
            var key = $"{_systemName}/{locationId:N}/{date:MM-dd-yyyy}/";
            // A null or zero terminal matches every terminal on that date. For example, terminal 5
            // adds the segment "5/".
            if (terminalId.HasValue && terminalId != 0)
            {
                key += $"{terminalId}/";
            }
            return key;
        }

        /// <summary>
        /// Generates key for a log entry.
        /// </summary>
        /// <param name="locationId">Location Id where logs originate from.</param>
        /// <param name="terminalId">Terminal Id where the logs originate from.</param>
        /// <param name="date">Date and time when the logs were captured.</param>
        /// <param name="applicationName">Application Name of the app..</param>
        /// <param name="logId">Log Id</param>
        /// <returns>Key for a log entry.</returns>
        public string GenerateKey(Guid locationId, int terminalId, DateTime date, string applicationName, string logId)
        {
            var cleansedLogId = Cleanse(logId);
            if (string.IsNullOrEmpty(cleansedLogId))
            {
                throw new ArgumentException(nameof(logId));
            }
            var cleansedApplicationName = Cleanse(applicationName);
            if (string.IsNullOrEmpty(cleansedApplicationName))
            {
                throw new ArgumentException(nameof(applicationName));
            }

            // Produces six slash-separated segments, which GenerateKeyForIndexing expects. A slash
            // inside the application name or log id is not removed, so it adds segments and the
            // key can no longer be converted.
            return $"{_systemName}/{locationId:N}/{date.Date:MM-dd-yyyy}/{terminalId}/{cleansedApplicationName}/{cleansedLogId}";
        }

        /// <summary>
        /// Generates key for a log entry for indexing.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="indexingSubSystemName">Indexing systems the log entries will be filtered to.</param>
        /// <returns>Key for indexing.</returns>
        public string GenerateKeyForIndexing(string key, string indexingSubSystemName)
        {
            var cleansedKey = Cleanse(key);
            if (string.IsNullOrEmpty(cleansedKey))
            {
                throw new ArgumentException(nameof(key));
            }

            // The expected segments are system, location, date, terminal, application and log id.
            var parts = cleansedKey.Split('/');
            if (parts.Length != 6 || parts[0] != _systemName)
            {
                throw new ArgumentException(nameof(key));
            }

            // Flattens the last five segments with dashes under the indexing name, e.g.
            // "sys/idx/{loc}-01-02-2024-5-app-log". The date already contains dashes, so the
            // result cannot be split back into segments.
            return _systemName + "/" + indexingSubSystemName + "/" + parts[1] + "-" + parts[2] + "-" + parts[3] + "-" + parts[4] + "-" + parts[5];
        }
    }
}
