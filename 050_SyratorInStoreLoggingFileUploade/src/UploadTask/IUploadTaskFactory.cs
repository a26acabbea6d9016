/*
 * Builds an upload task for a given log file.
 */
namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public interface IUploadTaskFactory
    {
        IUploadTask Create(LogFile logFile);
    }
}
