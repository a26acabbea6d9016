/*
 * Creates a folder monitor for one location, terminal, application and folder.
 */
using System;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public interface ILogFileMonitorFactory
    {
        ILogFileMonitor Create(Guid locationId, int terminalId, string applicationName, string logFileFolder);
    }
}
