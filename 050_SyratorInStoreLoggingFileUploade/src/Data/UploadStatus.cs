/*
 * Record of one uploaded log file: its name, content hash and the time it was last seen, which the
 * status service uses for expiry.
 */
using System;

namespace Syrator.InStore.Logging.FileUploader.Data
{
    public class UploadStatus
    {
        public string FileHash { get; set; }

        public DateTime Timestamp { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Needed so JSON deserialization can create instances before setting properties.
        /// </summary>
        public UploadStatus() {}

        public UploadStatus(string fileName, string fileHash, DateTime timestamp)
        {
            FileName = fileName;
            FileHash = fileHash;
            Timestamp = timestamp;
        }
    }
}
