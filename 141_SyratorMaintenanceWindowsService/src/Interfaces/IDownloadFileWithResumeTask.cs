/*
 * Contract for a resumable download of the package described by Details: callers subscribe to the
 * outcome events, then await DownloadFileAsync, and learn the result from which event fires rather
 * than from the returned Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IDownloadFileWithResumeTask
    {
        UpgradeDetails Details { get; set; }

        event EventHandler DownloadFileCanceled;

        event EventHandler DownloadFileCompleted;

        event EventHandler<DownloadFailedEventArgs> DownloadFileFailed;

        event EventHandler<DownloadHashMismatchEventArgs> DownloadFileHashMismatch;

        event EventHandler<DownloadFailedEventArgs> DownloadFileServiceNotAvailable;

        event EventHandler<DownloadInterruptedEventArgs> DownloadFileInterrupted;

        event EventHandler<Pos.InStore.Maintenance.WindowsService.CustomEvents.PatchVerificationFailedEventArgs> PatchVerificationFailed;

        /// <summary>
        /// Taking the token source lets the implementation poll it between requests; cancellation
        /// raises DownloadFileCanceled and returns instead of throwing.
        /// </summary>
        Task DownloadFileAsync(CancellationTokenSource cancellationTokenSource);
    }
}
