/*
 * Download entry points: start one download from upgrade details, save installer bytes already
 * received from a primary source, and start or stop monitoring of upgrade downloads.
 */
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IDownloadService
    {
        void SaveUpgradeInstallerFromPrimary(byte[] upgradeBytes, string version, TerminalSoftwareType terminalType);
        Task StartDownloadAsync(UpgradeDetails upgradeDetails);
        void StartUpgradeDownloadMonitoringService();
        void StopUpgradeDownloadMonitoringService();
    }
}
