/*
 * Runs downloads one at a time. HandleAsync queues each request with the orchestrator and walks
 * its pending list, awaiting each item in turn. StartDownloadAsync wires a task's outcome events
 * to Report before starting the task. One cancellation source, replaced on every start, is shared
 * by all tasks. A one-slot semaphore keeps downloads from overlapping even when StartDownloadAsync
 * is called directly.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Services
{
    /// <summary>
    /// Downloads what the download check requests: the orchestrator keeps the queue, a resumable
    /// download task fetches each file, and every outcome is told to the orchestrator and then to
    /// the handlers of DownloadEventArgs (installation, status reporting). Requests are taken only
    /// while monitoring is started; stopping cancels the running download.
    /// </summary>
    internal class DownloadService : IDownloadService, IHandleAsync<DownloadRequestedEventArgs>
    {
        private readonly IDownloadOrchestrator _downloadOrchestrator;
        private readonly IDownloadFileWithResumeTaskFactory _downloadTaskFactory;
        private readonly INotifier<DownloadEventArgs> _notifier;
        private readonly IFileUtility _fileUtility;
        private readonly ILogger<DownloadService> _logger;
        /// <summary>
        /// A second StartDownloadAsync call waits here until the running download releases the slot
        /// in finally.
        /// </summary>
        private readonly SemaphoreSlim _downloadLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Every download shares this source. Stop cancels it and Start swaps in a new one, so
        /// downloads after a restart do not see the old cancellation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Checked before queuing and between downloads. Clearing it does not halt the running
        /// download; only the cancellation does that.
        /// </summary>
        private bool _isMonitoring;

        public DownloadService(IDownloadOrchestrator downloadOrchestrator,
            IDownloadFileWithResumeTaskFactory downloadTaskFactory,
            INotifier<DownloadEventArgs> notifier,
            IFileUtility fileUtility,
            ILogger<DownloadService> logger)
        {
            _downloadOrchestrator = downloadOrchestrator;
            _downloadTaskFactory = downloadTaskFactory;
            _notifier = notifier;
            _fileUtility = fileUtility;
            _logger = logger;
        }

        public void StartUpgradeDownloadMonitoringService()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _isMonitoring = true;
        }

        public void StopUpgradeDownloadMonitoringService()
        {
            _isMonitoring = false;
            _cancellationTokenSource.Cancel();
        }

        public async Task HandleAsync(DownloadRequestedEventArgs eventArgs)
        {
            if (!_isMonitoring)
            {
                return;
            }

            _downloadOrchestrator.QueueUpgradeDetailsToDownload(eventArgs.UpgradeDetails);

            foreach (var upgradeDetails in _downloadOrchestrator.GetUpgradeDetailsToDownload())
            {
                // Re-checked for each item, so a stop between downloads ends the walk instead of
                // starting the next file.
                if (!_isMonitoring)
                {
                    break;
                }

                await StartDownloadAsync(upgradeDetails).ConfigureAwait(false);
            }
        }

        public async Task StartDownloadAsync(UpgradeDetails upgradeDetails)
        {
            await _downloadLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var task = _downloadTaskFactory.Create(upgradeDetails);
                // Handlers are attached before the begun report and the download call, so no
                // outcome raised during the download is missed. Completed and canceled outcomes
                // build fresh args from task.Details; the other outcomes pass the task's own args
                // through.
                task.DownloadFileCompleted += (s, e) => Report(new DownloadCompletedEventArgs(task.Details), _downloadOrchestrator.OnDownloadCompleted);
                task.DownloadFileCanceled += (s, e) => Report(new DownloadCanceledEventArgs(task.Details), _downloadOrchestrator.OnDownloadCanceled);
                task.DownloadFileFailed += (s, e) => Report(e, _downloadOrchestrator.OnDownloadFailed);
                // An unavailable service is recorded with the orchestrator as a failure, but
                // notifier handlers still receive the task's original args.
                task.DownloadFileServiceNotAvailable += (s, e) => Report(e, _downloadOrchestrator.OnDownloadFailed);
                task.DownloadFileHashMismatch += (s, e) => Report(e, _downloadOrchestrator.OnDownloadFileHashMismatch);
                // An interrupted download goes back to the orchestrator's queue instead of being
                // marked failed.
                task.DownloadFileInterrupted += (s, e) => Report(e, args => _downloadOrchestrator.RequeueDownload(args.UpgradeDetails));

                Report(new DownloadBegunEventArgs(upgradeDetails), _downloadOrchestrator.OnDownloadBegun);
                await task.DownloadFileAsync(_cancellationTokenSource).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so one failed file does not end HandleAsync's
                // loop.
                _logger.LogError(e, $"Download of {upgradeDetails.PackageUrl} failed.");
            }
            finally
            {
                // Released on every path; without this, every later download would wait forever.
                _downloadLock.Release();
            }
        }

        public void SaveUpgradeInstallerFromPrimary(byte[] upgradeBytes, string version, TerminalSoftwareType terminalType)
        {
            var path = _fileUtility.GetLocalUpgradeMsiPath(terminalType, version);
            // Creates the target folder first, doing nothing if it already exists, so the write
            // does not fail when the folder is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new MemoryStream(upgradeBytes))
            {
                _fileUtility.WriteToFile(path, stream, false);
            }
        }

        private void Report<T>(T eventArgs, Action<T> orchestratorHandler) where T : DownloadEventArgs
        {
            // The orchestrator records the outcome before the notifier's handlers run, so those
            // handlers see its updated state.
            orchestratorHandler(eventArgs);
            _notifier.Notify(eventArgs);
        }
    }
}
