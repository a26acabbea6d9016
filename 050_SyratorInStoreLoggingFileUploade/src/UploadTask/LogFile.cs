/*
 * Describes one file to upload, built by the monitor and carried through the queue into the upload
 * task.
 */
using System;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class LogFile
    {
        /// <summary>
        /// Key the queue uses to reject duplicates.
        /// </summary>
        public string FileHash { get; set; }

        public string FilePath { get; set; }

        public DateTime FileDate { get; set; }

        public int TerminalId { get; set; }

        public Guid LocationId { get; set; }

        public string ApplicationName { get; set; }
    }
}
