/*
 * Contract for asking whether a file name and hash were uploaded, and for recording uploads.
 */
using System;

namespace Syrator.InStore.Logging.FileUploader.Services
{
    public interface IUploadStatusService
    {
        bool IsFileUploaded(string fileName, string fileHash);
        void MarkAsUploaded(string fileName, string fileHash, DateTime fileDate);
    }
}
