/*
 * Builds one download task for each set of upgrade details.
 */
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IDownloadFileWithResumeTaskFactory
    {
        IDownloadFileWithResumeTask Create(UpgradeDetails details);
    }
}
