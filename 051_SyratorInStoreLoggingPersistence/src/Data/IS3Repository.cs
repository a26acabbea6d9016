using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Repository for storing and copying objects in an S3 bucket.
    /// </summary>
    public interface IS3Repository
    {
        /// <summary>
        /// Copies an s3 object to a new key.
        /// </summary>
        /// <param name="key">S3 Bucket object key.</param>
        /// <param name="copyKey">New copy key.</param>
        /// <returns>True: if copied successfully. Otherwise false.</returns>
        Task<bool> CopyAsync(string key, string copyKey);

        /// <summary>
        /// Get list of all S3 Object keys starting with a specific prefix
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns>
        /// List of S3 Object keys.
        /// </returns>
        Task<List<string>> GetObjectKeysAsync(string prefix);

        /// <summary>
        /// Replace the S3 object at the specified S# key with the an object created by the specified entity serializer in a multi-part fashion.
        /// Serializes and replaces/inserts the object in S3 along with compression and chunking.
        /// </summary>
        /// <param name="key">S3 Bucket object key.</param>
        /// <param name="entitySerializer">Serialized Entity.</param>
        /// <returns>True: when data is put to S3 successfully. Otherwise false.</returns>
        Task<bool> MultiPartPutAsync(string key, Func<Stream> entitySerializer);
    }
}
