/*
 * Reports the outcome of each download event to the upgrade web service. Canceled, completed,
 * failed and hash-mismatch events for terminal-software installers go through
 * ReportDownloadStatusAsync with a short text. Patch events, including interruptions, are mapped
 * to a PatchStatusType and sent through TryReportPatchStatusAsync; any other event type reports
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Extensions;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    public class DownloadStatusReporter : IHandleAsync<DownloadEventArgs>
    {
        private readonly IUpgradeWebServiceClient _upgradeWebServiceClient;

        public DownloadStatusReporter(IUpgradeWebServiceClient upgradeWebServiceClient)
        {
            _upgradeWebServiceClient = upgradeWebServiceClient;
        }

        public async Task HandleAsync(DownloadEventArgs eventArgs)
        {
            // An empty message marks event types with no installer report, such as
            // DownloadInterruptedEventArgs, which only the patch path handles.
            var downloadMessage = string.Empty;
            switch (eventArgs)
            {
                case DownloadCanceledEventArgs _:
                    downloadMessage = "Download canceled";
                    break;
                case DownloadCompletedEventArgs _:
                    downloadMessage = "Download finished";
                    break;
                case DownloadFailedEventArgs _:
                    downloadMessage = "Download failed";
                    break;
                case DownloadHashMismatchEventArgs _:
                    downloadMessage = "Downloaded file hash mismatch";
                    break;
            }

            //if our download event args is based on terminal software then we need to report our download status back to the upgrade service
            // we ignore patch related messages cause that call does not exist.
            if (!String.IsNullOrEmpty(downloadMessage) &&
                eventArgs.UpgradeDetails.IsTerminalSoftware &&
                !eventArgs.UpgradeDetails.IsPatch())
            {
                // Only installers flagged IsTerminalSoftware reach this call. The attempt count
                // sent is the one on the event's UpgradeDetails at the time of the event.
                await _upgradeWebServiceClient.ReportDownloadStatusAsync(eventArgs.CorrelationId,
                    eventArgs.UpgradeDetails.DownloadAttempts,
                    eventArgs.UpgradeDetails.Version,
                    downloadMessage);
            }

            // Always called, because it checks IsPatch itself; installer events pass through it
            // without a second report.
            await TryReportPatchStatusAsync(eventArgs);
        }

        private async Task TryReportPatchStatusAsync(DownloadEventArgs eventArgs)
        {
            if (eventArgs.UpgradeDetails.IsPatch())
            {
                // A null status means no case matched and nothing is sent. Cancel, failure, hash
                // mismatch and interruption all map to DownloadFailed, using the event's own
                // Message where one exists.
                PatchStatusType? patchStatusType = null;
                string message = null;

                switch (eventArgs)
                {
                    case DownloadFailedEventArgs downloadFailedEventArgs:
                        patchStatusType = PatchStatusType.DownloadFailed;
                        message = downloadFailedEventArgs.Message;
                        break;
                    case DownloadCompletedEventArgs _:
                        patchStatusType = PatchStatusType.Downloaded;
                        message = "Download Completed.";
                        break;
                    case DownloadCanceledEventArgs _:
                        patchStatusType = PatchStatusType.DownloadFailed;
                        message = "Download Canceled.";
                        break;
                    case DownloadHashMismatchEventArgs downloadHashMismatchEventArgs:
                        patchStatusType = PatchStatusType.DownloadFailed;
                        message = downloadHashMismatchEventArgs.Message;
                        break;
                    case DownloadInterruptedEventArgs downloadInterruptedEventArgs:
                        patchStatusType = PatchStatusType.DownloadFailed;
                        message = downloadInterruptedEventArgs.Message;
                        break;
                }

                if (patchStatusType.HasValue)
                {
                    await _upgradeWebServiceClient.TryReportPatchStatusAsync(eventArgs.CorrelationId, 
                        eventArgs.UpgradeDetails.PatchId, patchStatusType.Value, message);
                }
            }
        }
    }
}
