/*
 * Contract for loading and saving the whole list of upload status records at once.
 */
using System.Collections.Generic;

namespace Syrator.InStore.Logging.FileUploader.Data
{
    public interface IUploadStatusRepository
    {
        List<UploadStatus> GetUploadStatuses();
        void SaveUploadStatuses(IEnumerable<UploadStatus> uploadStatuses);
    }
}
