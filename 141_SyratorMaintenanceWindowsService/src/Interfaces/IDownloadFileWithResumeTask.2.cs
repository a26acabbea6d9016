/*
 * Contract for downloading one file, described by Details. The returned Task carries no result;
 * outcomes come only through events, one each for completion, cancellation, failure, hash
 * mismatch, unavailable service, interruption and failed patch verification. Subscribers must
 * attach before calling DownloadFileAsync, or they miss those outcomes.
 */
using Pos.InStore.Maintenance.WindowsService.CustomEvents;
using System;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    /// <summary>
    /// This interface is responsible for downloading a single file.
    /// </summary>
    public interface IDownloadFileWithResumeTask
    {
        event EventHandler DownloadFileCanceled;
        event EventHandler DownloadFileCompleted;
        event EventHandler<DownloadFailedEventArgs> DownloadFileFailed;
        event EventHandler<DownloadHashMismatchEventArgs> DownloadFileHashMismatch;
        event EventHandler<DownloadFailedEventArgs> DownloadFileServiceNotAvailable;
        event EventHandler<DownloadInterruptedEventArgs> DownloadFileInterrupted;
        event EventHandler<PatchVerificationFailedEventArgs> PatchVerificationFailed;

        UpgradeDetails Details { get; set; }

        /// <summary>
        /// Takes the token source itself rather than a token, so the task can trigger cancellation
        /// as well as observe it.
        /// </summary>
        Task DownloadFileAsync(CancellationTokenSource cancellationTokenSource);
    }
}
