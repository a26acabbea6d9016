/*
 * Contract for the upload queue that monitors start, stop and feed with log files.
 */
namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public interface IFileUploadingService
    {

        bool Enqueue(LogFile logFile);

        bool IsQueued(string fileHash);

        void Start();

        void Stop();
    }
}
