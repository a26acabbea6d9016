/*
 * Creates one download task per UpgradeDetails, so each download gets its own state and events.
 */
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IDownloadFileWithResumeTaskFactory
    {
        IDownloadFileWithResumeTask Create(UpgradeDetails details);
    }
}
