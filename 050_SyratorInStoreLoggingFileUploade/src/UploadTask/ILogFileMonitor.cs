/*
 * Contract for a folder monitor that can be started and stopped.
 */
namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public interface ILogFileMonitor
    {
        void Start();

        void Stop();
    }
}
