/*
 * Single upload queue drained by a one-shot timer: each tick takes the first pending log file,
 * runs an upload task for it, removes it and re-arms the timer after FileUploadingIntervalSeconds.
 * Start creates the list and fires the first tick at once; Stop sets the list to null, which
 * blocks Enqueue and keeps the finally from re-arming. Scan threads call Enqueue and IsQueued
 * while ticks run, so the list is guarded by one lock. A false result or a non-IO exception
 * empties the whole queue, whereas an IOException drops only the current file.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class FileUploadingService : IFileUploadingService
    {
        private readonly ILogger<FileUploadingService> _logger;
        private readonly IOptions<FileUploaderOptions> _options;

        /// <summary>
        /// Null means stopped; a non-null list, even an empty one, means started.
        /// </summary>
        private List<LogFile> _pendingLogFiles;

        private Timer _fileUploadTimer;

        private readonly IUploadTaskFactory _uploadTaskFactory;

        private readonly object _lock = new object();

        public FileUploadingService(IOptions<FileUploaderOptions> options, ILogger<FileUploadingService> logger, IUploadTaskFactory uploadTaskFactory)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Created disarmed; a period of -1 ms makes every Change a single shot, so ticks come
            // only from Start or from the finally of the previous tick.
            _fileUploadTimer = new Timer(FileUploadTimerOnElapsed, null, Timeout.InfiniteTimeSpan, TimeSpan.FromMilliseconds(-1));
            _uploadTaskFactory = uploadTaskFactory ?? throw new ArgumentNullException(nameof(uploadTaskFactory));
        }

        /// <summary>
        /// async void, so an exception that escaped here would be unhandled; every path is caught
        /// and the finally re-arms the timer while the service is started.
        /// </summary>
        private async void FileUploadTimerOnElapsed(object state)
        {
            var fileUploadFrequency = _options.Value.FileUploadingIntervalSeconds;
            LogFile file = null;
            try
            {
                lock (_lock)
                {
                    // The file stays queued until its upload has ended (finally), which keeps a
                    // concurrent scan from queuing the same file while it is in flight.
                    file = _pendingLogFiles.FirstOrDefault();
                }
                // An empty queue still reaches the finally, so the timer keeps polling every
                // interval, 30 seconds by default.
                if (file == null)
                    return;
                var fileUploaded = await _uploadTaskFactory.Create(file).ExecuteAsync();
                // A failed upload clears every pending file; the monitor's next scan queues them
                // again if they are still not recorded as uploaded.
                if (fileUploaded == false)
                {
                    _logger.LogWarning("Task processing failed; skipping {FilePath} and canceling all pending tasks.", file.FilePath);
                    ClearPendingLogFiles();
                    return;
                }
                _logger.LogDebug("Task processing completed: {FilePath}", file.FilePath);
            }
            catch (Exception ex)
            {
                // An IOException, such as a file locked or deleted since the scan, skips just this
                // file; the finally removes it.
                if (ex is IOException)
                {
                    _logger.LogWarning(ex, "Task processing failed; skipping. Task: {FilePath}", file?.FilePath);
                }
                else
                {
                    _logger.LogWarning(ex, "Task processing failed; skipping {FilePath} and canceling all pending tasks.", file?.FilePath);
                    ClearPendingLogFiles();
                }
            }
            finally
            {
                lock (_lock)
                {
                    // If the queue was cleared meanwhile, this file is not in the new list and
                    // Remove does nothing; a null file is also harmless.
                    _pendingLogFiles?.Remove(file);
                }

                _logger.LogDebug("Next file upload is scheduled after {Time} seconds", fileUploadFrequency);
                lock (_lock)
                {
                    // Re-arm only while started; after Stop the list is null and the timer stays
                    // idle until Start.
                    if (_pendingLogFiles != null)
                        _fileUploadTimer?.Change(TimeSpan.FromSeconds(fileUploadFrequency), TimeSpan.FromMilliseconds(-1));
                }
            }
        }

        private void ClearPendingLogFiles()
        {
            lock (_lock)
            {
                // Replaces the list only while started, so clearing never restarts a stopped
                // queue.
                if (_pendingLogFiles != null)
                    _pendingLogFiles = new List<LogFile>();
            }
        }

        public bool IsQueued(string fileHash)
        {
            lock (_lock)
            {
                return _pendingLogFiles.Exists(i => i.FileHash == fileHash);
            }
        }

        /// <summary>
        /// Returns true only when the file was added; false when stopped or when a file with the
        /// same hash is already pending.
        /// </summary>
        public bool Enqueue(LogFile logFile)
        {
            if (_pendingLogFiles == null)
            {
                _logger.LogDebug("Task is not queued while UploadTaskQueue is in a stopped state. Task: {FilePath}", logFile.FilePath);
                return false;
            }

            lock (_lock)
            {
                //Don't queue it if it's already queued
                if (!_pendingLogFiles.Exists(i => i.FileHash == logFile.FileHash))
                {
                    _pendingLogFiles.Add(logFile);
                    _logger.LogDebug("Log File queued for upload. Path: {FilePath}", logFile.FilePath);
                    return true;
                }
            }
            return false;
        }

        public void Start()
        {
            lock (_lock)
            {
                _pendingLogFiles = new List<LogFile>();
            }
            _fileUploadTimer.Change(TimeSpan.FromSeconds(0), TimeSpan.FromMilliseconds(-1));
            _logger.LogDebug("Queue has been started.");
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            lock (_lock)
            {
                // The timer is nulled under the lock, so a tick finishing later skips re-arming
                // through the null check.
                _fileUploadTimer?.Dispose();
                _fileUploadTimer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            _logger.LogInformation("FileUploadingService has been disposed.");
        }

        public void Stop()
        {
            lock (_lock)
            {
                // Dropping the list discards every pending file; an upload already running still
                // completes.
                _pendingLogFiles = null;
            }
            _fileUploadTimer.Change(Timeout.InfiniteTimeSpan, TimeSpan.FromMilliseconds(-1));
            _logger.LogDebug("Queue has been stopped.");
        }
    }
}
