/*
 * Drives an upgrade from download to install. Execute queues UpgradeThread, which shows a wait
 * message, reuses a cached installer or downloads files, and then calls the subclass's Install.
 * Status moves Pending → Download → Install in DownloadFiles. Install(string) then sets Failed
 * before launching anything, so Failed also marks an install already under way. Cancel moves the
 * status to Cancel. LockObject guards the status, and three ManualResetEvents coordinate threads:
 * the cancel event wakes retry waits, the idle event lets Cancel wait out a download, and the
 * downloaded event makes the asynchronous download blocking.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Syrator.Security.Cryptography;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Common.Mvvm.Dispatcher;
using Pos.InStoreClientService.Upgrade;
using Pos.State;
using Pos.State.Data;
using Pos.Windows.Logging;
using Pos.Windows.Resources;

namespace Pos.Windows.Service.Upgrade
{
    internal abstract class UpgradeTask : IDisposable
    {
        #region Fields

        /// <summary>
        /// Number of failed verifications Install tolerates before it restarts the client instead
        /// of installing.
        /// </summary>
        private const int InstallerVerificationAttemptMax = 3;
        /// <summary>
        /// Milliseconds, multiplied by the attempt number, so waits grow 5 s, 10 s, 15 s and so on.
        /// </summary>
        private const int RetryWait = 5000;

        private readonly ILogger<UpgradeTask> _logger;
        private readonly bool _allowCancelOnlyOnUpgradeUrlChange;
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Signaled by Cancel; the retry waits in DownloadFile and Install return early when it is
        /// set.
        /// </summary>
        private ManualResetEvent _cancelEvent;
        protected object LockObject { get; } = new object();
        /// <summary>
        /// Written by the completion handler and read once _fileDownloadedEvent has released the
        /// waiting thread.
        /// </summary>
        private bool _downloadFileFailed;
        /// <summary>
        /// Created on the first download and reused for later files.
        /// </summary>
        private DownloadFileTask _downloadFileTask;
        /// <summary>
        /// Set while no download runs. DownloadFiles resets it for its whole duration, and Cancel
        /// waits on it.
        /// </summary>
        private ManualResetEvent _downloadIdleEvent;
        /// <summary>
        /// Created together with the download task. The completion handler sets it;
        /// DownloadFileCore waits on it and resets it.
        /// </summary>
        private ManualResetEvent _fileDownloadedEvent;
        private UpgradeStatus _status;

        #endregion

        #region Properties

        /// <summary>
        /// Checked between steps, so work stops at the next check. It is cleared again only when a
        /// cancel is withdrawn.
        /// </summary>
        protected bool Canceling { get; private set; }

        internal UpgradeStatus Status
        {
            get
            {
                lock (LockObject)
                {
                    return _status;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _status = value;
                }
            }
        }

        internal Uri UpgradeUrl { get; }

        internal System.Version Version { get; }

        protected virtual string UpgradeMessage
        {
            get
            {
                return UserMessages.DownloadingUpgrade + " " + Version.ToString(3);
            }
        }
        #endregion

        protected UpgradeTask(System.Version version, Uri upgradeUrl, bool allowCancelOnlyOnUpgradeUrlChange, ILoggerFactory loggerFactory)
        {
            Version = version;
            UpgradeUrl = upgradeUrl;
            _allowCancelOnlyOnUpgradeUrlChange = allowCancelOnlyOnUpgradeUrlChange;
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<UpgradeTask>();
            _cancelEvent = new ManualResetEvent(initialState: false);
            // Starts set, so a Cancel before any download does not block.
            _downloadIdleEvent = new ManualResetEvent(initialState: true);
            _status = UpgradeStatus.Pending;
        }

        protected abstract bool DownloadFilesCore();

        protected abstract void Install();
	
        /// <summary>
        /// Returns false when canceling is not allowed or the upgrade has reached Install or
        /// Failed. Returns true when the task is canceled or already was. During a download it
        /// cancels the transfer, waits for DownloadFiles to unwind, and then decides.
        /// </summary>
        internal bool Cancel(bool upgradeUrlChanged)
        {
            if (_allowCancelOnlyOnUpgradeUrlChange && !upgradeUrlChanged)
            {
                return false;
            }

            var shouldCloseTopLevelMessage = false;
            var waitForComplete = false;

            lock (LockObject)
            {
                if (_status == UpgradeStatus.Install || _status == UpgradeStatus.Failed)
                {
                    return false;
                }

                if (_status == UpgradeStatus.Cancel)
                {
                    return true;
                }

                Canceling = true;

                _cancelEvent.Set();

                if (_status == UpgradeStatus.Download)
                {
                    // The cancelled transfer makes the handler report failure, which ends
                    // DownloadFileCore and unwinds DownloadFiles. Its finally block then sets the
                    // idle event awaited below.
                    _downloadFileTask?.CancelAsync();
                    waitForComplete = true;
                }
            }

            if (waitForComplete)
            {
                _downloadIdleEvent.WaitOne();
            }

            lock (LockObject)
            {
                if (_status == UpgradeStatus.Cancel)
                {
                    return true;
                }

                // The download finished (or the install began) while Cancel was waiting, so the
                // cancel is withdrawn and the upgrade continues.
                if (_status == UpgradeStatus.Install || _status == UpgradeStatus.Failed)
                {
                    Canceling = false;
                    _cancelEvent.Reset();
                    return false;
                }

                // Subclass cleanup runs under the lock, before the status changes.
                OnCanceling();

                _status = UpgradeStatus.Cancel;

                // The download event is created alongside the task, so both are released together.
                if (_downloadFileTask != null)
                {
                    _downloadFileTask.DownloadFileCompleted -= DownloadFileTask_DownloadFileCompleted;
                    _downloadFileTask.Dispose();
                    _fileDownloadedEvent.Close();
                }

                _downloadIdleEvent.Close();
                _cancelEvent.Close();

                shouldCloseTopLevelMessage = true;
            }

            if (shouldCloseTopLevelMessage)
            {
                // Runs outside the lock.
                WindowController.HideTopLevelMessage();
            }

            return true;
        }

        /// <summary>
        /// Deletes the temporary SyratorUpgrade folder. In the upgrade cache it deletes every file
        /// whose name does not end in the new or current version's .msi name. Example: going from
        /// 4.1.0 to 4.2.1 keeps names ending 4.2.1.msi or 4.1.0.msi, and removes other installers
        /// and leftover GUID-named temp files. Locked or protected files are left in place; an
        /// error deleting the temp folder is not caught.
        /// </summary>
        private void CleanupOldInstallers()
        {
            LogDiagnostic("Cleaning up old installers");

            var upgradePath = Path.Combine(Path.GetTempPath(), "SyratorUpgrade");

            if (Directory.Exists(upgradePath))
            {
                Directory.Delete(upgradePath, true);
            }

            var newFileName = Version.ToString(3) + ".msi";
            var currentFileName = UpgradeHelper.GetCurrentVersion().ToString(3) + ".msi";
            var upgradeCachePath = UpgradeHelper.GetDestinationDirectory();

            if (Directory.Exists(upgradeCachePath))
            {
                foreach (var file in Directory.GetFiles(upgradeCachePath))
                {
                    if (!file.EndsWith(newFileName) && !file.EndsWith(currentFileName))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (IOException)
                        {
                        }
                        catch (UnauthorizedAccessException)
                        {
                        }
                    }
                }
            }
        }

        protected void DisplayWaitDialog()
        {
            DisplayWaitDialog(UpgradeMessage);
        }

        protected void DisplayWaitDialog(string message)
        {
            WindowController.ShowTopLevelMessage(message);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Each field is set to null after disposal, so a second call finds nothing left to
        /// release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cancelEvent?.Dispose();
                _downloadIdleEvent?.Dispose();
                _fileDownloadedEvent?.Dispose();
                _downloadFileTask?.Dispose();

                _cancelEvent = null;
                _downloadIdleEvent = null;
                _fileDownloadedEvent = null;
                _downloadFileTask = null;
            }
        }

        /// <summary>
        /// Looks in the cache for a path that contains this terminal's type name and ends in the
        /// new version's .msi name, for example one containing Register and ending 4.2.1.msi. A
        /// match lets UpgradeThread skip the download.
        /// </summary>
        protected bool DoesCurrentInstallerExist()
        {
            var thisTerminalType = Pos.Clients.TerminalHelper.GetTypeByClientId(PosWindowsClient.Instance.Id);
            var newFileName = Version.ToString(3) + ".msi";
            var upgradeCachePath = UpgradeHelper.GetDestinationDirectory();

            if (Directory.Exists(upgradeCachePath))
            {
                foreach (var file in Directory.GetFiles(upgradeCachePath))
                {
                    if (file.Contains(thisTerminalType.ToString()) && file.EndsWith(newFileName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Retries with no attempt limit until a download succeeds, the core returns Abort, or
        /// Canceling is seen. An existing destination counts as already downloaded. Each try writes
        /// to a new GUID-named file in the destination's folder, and only a download that passed
        /// verification is copied to the destination path.
        /// </summary>
        protected bool DownloadFile(Uri sourcePath, string destinationPath)
        {
            var attemptCount = 0;

            while (true)
            {
                if (Canceling)
                {
                    return false;
                }

                if (File.Exists(destinationPath))
                {
                    _logger.LogInformation(destinationPath + " was pre-downloaded already");
                    return true;
                }

                var directory = Path.GetDirectoryName(destinationPath);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                if (Canceling)
                {
                    return false;
                }

                var tempPath = GetDownloadTempFileName(destinationPath);

                if (Canceling)
                {
                    return false;
                }

                var downloadFileResult = DownloadFileCore(sourcePath, tempPath);

                if (downloadFileResult == DownloadFileResult.Success)
                {
                    File.Copy(tempPath, destinationPath, true);
                    return true;
                }

                if (downloadFileResult == DownloadFileResult.Abort)
                {
                    return false;
                }

                if (Canceling)
                {
                    return false;
                }

                // Example: the first failure waits 5000 ms, the second 10000 ms, the third 15000
                // ms.
                var retryWait = ++attemptCount * RetryWait;
                var message = $"Waiting {retryWait / 1000} seconds before reattempting download.";

                LogInformation(message);

                // Returns false at once if Cancel signals during the wait.
                if (_cancelEvent.WaitOne(retryWait))
                {
                    return false;
                }

                // Removes the failed temp file before the next try; a locked file is left behind.
                if (File.Exists(tempPath))
                {
                    try
                    {
                        File.Delete(tempPath);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Starts the asynchronous download and blocks until the completion handler sets the event.
        /// It then checks the failure flag and verifies the file. Abort is returned only when
        /// canceling is seen before the transfer starts.
        /// </summary>
        protected virtual DownloadFileResult DownloadFileCore(Uri sourcePath, string destinationPath)
        {
            var message = $"Downloading update from {sourcePath} to {destinationPath}.";

            LogDiagnostic(message);

            if (Canceling)
            {
                return DownloadFileResult.Abort;
            }

            lock (LockObject)
            {
                if (_downloadFileTask == null)
                {
                    _downloadFileTask = new DownloadFileTask(_loggerFactory);
                    _downloadFileTask.DownloadFileCompleted += DownloadFileTask_DownloadFileCompleted;
                    _fileDownloadedEvent = new ManualResetEvent(initialState: false);
                }
            }

            if (Canceling)
            {
                return DownloadFileResult.Abort;
            }

            _downloadFileTask.DownloadFileAsync(sourcePath, destinationPath, null);
            _fileDownloadedEvent.WaitOne();
            // Reset so that the next call blocks until its own completion.
            _fileDownloadedEvent.Reset();

            if (_downloadFileFailed)
            {
                return DownloadFileResult.Fail;
            }

            // A file that downloaded but fails the access or signature check counts as Fail and is
            // retried.
            if (VerifyInstaller(destinationPath))
            {
                return DownloadFileResult.Success;
            }

            return DownloadFileResult.Fail;
        }

        /// <summary>
        /// Runs only from Pending and not while canceling. It returns true once every file is in
        /// place, the status is Install and client reconnects are disabled.
        /// </summary>
        protected bool DownloadFiles()
        {
            lock (LockObject)
            {
                if (Canceling || _status != UpgradeStatus.Pending)
                {
                    return false;
                }

                _status = UpgradeStatus.Download;
                // From now on, Cancel blocks until this method ends.
                _downloadIdleEvent.Reset();
            }

            try
            {
                OnFilesDownloading();

                if (Canceling)
                {
                    return false;
                }

                LogDiagnostic("Downloading files");
                CleanupOldInstallers();

                if (Canceling)
                {
                    return false;
                }

                if (!DownloadFilesCore())
                {
                    return false;
                }

                lock (LockObject)
                {
                    // From here on Cancel refuses, and a Cancel already waiting withdraws.
                    _status = UpgradeStatus.Install;
                }

                ((Syrator.Foundation.Clients.Client)PosWindowsClient.Instance).AllowReconnect = false;

                OnFilesDownloaded();
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so a waiting Cancel
                // is released.
                _downloadIdleEvent.Set();
            }

            return true;
        }
        /// <summary>
        /// Every branch sets the event, releasing DownloadFileCore. A cancelled or failed transfer
        /// sets the failure flag.
        /// </summary>
        private void DownloadFileTask_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                LogDiagnostic("Web file download canceled");
                _downloadFileFailed = true;
                _fileDownloadedEvent.Set();
                return;
            }

            if (e.Error == null)
            {
                LogDiagnostic("Web file download complete");
                _downloadFileFailed = false;
                _fileDownloadedEvent.Set();
                return;
            }

            const string message = "Failed downloading upgrade";

            _logger.LogError(e.Error, message);

            _downloadFileFailed = true;
            _fileDownloadedEvent.Set();
        }

        internal virtual void Execute()
        {
            LogInformation("Executing upgrade");
            // Returns at once; the work runs on the thread pool.
            QueueThreadPoolTask(UpgradeThread);
        }

        /// <summary>
        /// Example: a destination in the cache folder gives a GUID-named file in that same folder.
        /// Throws when the path has no directory part, such as a root path.
        /// </summary>
        private string GetDownloadTempFileName(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var fileName = Guid.NewGuid().ToString();

            if (directory == null)
            {
                const string message = "Temporary directory was null";
                _logger.LogError(message);
                throw new InvalidOperationException(message);
            }

            return Path.Combine(directory, fileName);
        }

        /// <summary>
        /// Resolved relative to upgradeUrl. For version 4.2.1.x and type Register, a base ending in
        /// a slash gets 4.2.1/Register.msi appended; without the trailing slash, the base's last
        /// segment is replaced.
        /// </summary>
        protected static Uri GetSourcePath(Uri upgradeUrl, TerminalType terminalType, System.Version version) =>
            new Uri(upgradeUrl, version.ToString(3) + "/" + terminalType + ".msi");

        protected void Install(string installerPath)
        {
            lock (LockObject)
            {
                // A cancel under way stops the install, unless the download finished first: then
                // Cancel withdraws and the upgrade goes on.
                if ((Canceling && _status != UpgradeStatus.Install) || _status == UpgradeStatus.Failed)
                {
                    return;
                }

                // Set before anything is launched, so later calls stop at the guard and Cancel
                // refuses.
                _status = UpgradeStatus.Failed;
            }

            OnInstalling();

            _logger.LogInformation("Exiting because an upgrade was processed.");

            // Verification is retried with growing waits. After three failures (5 + 10 + 15 = 30 s
            // of waiting), the client restarts instead of installing. A cancel signal during a
            // wait ends the method.
            var verifyAttemptCount = 0;
            var success = false;

            while (!VerifyInstaller(installerPath))
            {
                var retryWait = ++verifyAttemptCount * RetryWait;

                if (_cancelEvent.WaitOne(retryWait))
                {
                    return;
                }

                if (verifyAttemptCount == InstallerVerificationAttemptMax)
                {
                    success = true;
                    break;
                }
            }

            // success is set only on the give-up path.
            if (success)
            {
                PosWindowsClient.Instance.Restart("Restarting after failed upgrade. Installer verification max attempts reached.");
                return;
            }

            // Other processes with this name are killed and the client is terminated before the
            // installer starts.
            KillAdditionalProcesses();

            ShutdownRuntime();

            var thisTerminalType = Pos.Clients.TerminalHelper.GetTypeByClientId(PosWindowsClient.Instance.Id);

            // Windows Installer options for no UI and a verbose log named after this terminal's
            // type, for example RegisterInstall.log.
            var arguments = "/qn /l*vx \"" + thisTerminalType + "Install.log\"";

            // With a debugger attached, the installer is not started, but the app still shuts
            // down.
            if (!Debugger.IsAttached)
            {
                Process.Start(installerPath, arguments);
            }

            // Shutdown is marshalled to the UI dispatcher and keeps the current exit code.
            DispatcherService.BeginInvoke(() =>
            {
                System.Windows.Application.Current.Shutdown(Environment.ExitCode);
            });
        }

        private void ShutdownRuntime()
        {
            // Errors during termination are logged, and the install continues.
            try
            {
                PosWindowsClient.Instance?.Terminate();
            }
            catch (Exception ex)
            {
                _logger?.LogCritical(ex, UserMessages.UnhandledExceptionDuringTermination);
            }
        }

        /// <summary>
        /// The current process is skipped by comparing ids.
        /// </summary>
        private void KillAdditionalProcesses()
        {
            var currentProcess = Process.GetCurrentProcess();

            foreach (var process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                if (process.Id == currentProcess.Id)
                {
                    continue;
                }

                process.Kill();
            }
        }

        protected void LogDiagnostic(string message)
        {
            _logger.LogDebug(BaseLoggingHelper.CreateLogMessage<UpgradeTask>(message));
        }

        protected void LogInformation(string message)
        {
            _logger.LogInformation(BaseLoggingHelper.CreateLogMessage<UpgradeTask>(message));
        }

        protected virtual void OnCanceling()
        {
        }

        protected virtual void OnFailed()
        {
        }

        protected virtual void OnFilesDownloaded()
        {
        }

        protected virtual void OnFilesDownloading()
        {
        }

        protected virtual void OnInstalling()
        {
        }

        /// <summary>
        /// Any exception in the queued work calls OnFailed, is logged as critical and restarts the
        /// client.
        /// </summary>
        protected void QueueThreadPoolTask(Action action)
        {
            ThreadPool.QueueUserWorkItem(i =>
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception ex)
                {
                    OnFailed();

                    const string message = "Unhandled exception performing upgrade";

                    _logger.LogCritical(ex, message);

                    PosWindowsClient.Instance.Restart("Shutting down after failed upgrade.");
                }
            });
        }

        /// <summary>
        /// A cached installer skips the download but still runs OnFilesDownloaded before Install.
        /// </summary>
        private void UpgradeThread()
        {
            if (Canceling)
            {
                return;
            }

            DisplayWaitDialog();

            if (Canceling)
            {
                return;
            }

            if (DoesCurrentInstallerExist())
            {
                OnFilesDownloaded();
            }
            else if (!DownloadFiles())
            {
                return;
            }

            Install();
        }
        /// <summary>
        /// Two checks: the file must open for reading, and CodeSigning.Verify must accept its
        /// signature. An IOException on open returns false, and a failed signature check is logged
        /// with its reason and returns false.
        /// </summary>
        public bool VerifyInstaller(string path)
        {
            try
            {
                using (File.OpenRead(path))
                {
                    // We can just verify the file can be accessed
                }
            }
            catch (IOException ex)
            {
                const string message = "Installer verification not attempted";

                _logger.LogCritical(ex, message);

                return false;
            }

            if (CodeSigning.Verify(path, out var failMessage))
            {
                return true;
            }

            const string message1 = "Installer failed verification.";

            _logger.LogCritical($"{message1}:  {failMessage}");

            return false;
        }
    }
}
