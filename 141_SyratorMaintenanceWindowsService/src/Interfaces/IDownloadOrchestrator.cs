/*
 * Keeps the download queue and its status: upgrade details are queued or requeued and then handed
 * out by GetUpgradeDetailsToDownload. The On methods receive begin, cancel, complete, failure and
 * hash-mismatch notices for those downloads.
 */
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Models;
using System.Collections.Generic;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IDownloadOrchestrator
    {
        DownloadStatus DownloadStatus { get; }
        string GetLatestDownloadedInstallerVersion(TerminalSoftwareType terminalType);
        List<UpgradeDetails> GetUpgradeDetailsToDownload();
        void OnDownloadBegun(DownloadBegunEventArgs eventArgs);
        void OnDownloadCanceled(DownloadCanceledEventArgs eventArgs);
        void OnDownloadCompleted(DownloadCompletedEventArgs eventArgs);
        void OnDownloadFailed(DownloadFailedEventArgs eventArgs);
        /// <summary>
        /// Takes DownloadEventArgs rather than a dedicated argument type like the other On methods.
        /// </summary>
        void OnDownloadFileHashMismatch(DownloadEventArgs eventArgs);
        void QueueUpgradeDetailsToDownload(IEnumerable<UpgradeDetails> upgradeDetailsList);
        void RequeueDownload(UpgradeDetails upgradeDetails);
    }
}
