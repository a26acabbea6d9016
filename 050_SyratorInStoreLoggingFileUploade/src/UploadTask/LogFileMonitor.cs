/*
 * Watches one folder for log files and feeds new ones into the shared upload queue. Start launches
 * a background loop that starts the queue, then repeatedly sleeps a random time, lists the folder,
 * keeps paths matching the configured pattern, hashes each file and enqueues it unless the status
 * service records that name and hash or the queue holds that hash. Stop flips a flag, cancels the
 * pending delay and stops the queue. Errors while listing or handling one file are logged at debug
 * level and do not end the loop.
 */
using Syrator.InStore.Logging.FileUploader.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class LogFileMonitor : ILogFileMonitor
    {
        private readonly string _applicationName;

        private CancellationTokenSource _cancellationTokenSource;

        private readonly IFileService _fileService;

        private readonly Guid _locationId;

        private readonly string _logFileFolder;

        private readonly ILogger<LogFileMonitor> _logger;

        private readonly FileUploaderOptions _options;

        /// <summary>
        /// True while idle; set at construction so the first Start goes through.
        /// </summary>
        private bool _stopRequested;

        private TaskScheduler _taskScheduler;

        private readonly int _terminalId;

        private readonly IUploadStatusService _uploadStatusService;

        private readonly IFileUploadingService _fileUploadingService;

        private readonly Random _random;

        public LogFileMonitor(
            Guid locationId,
            int terminalId,
            string applicationName,
            string logFileFolder,
            IFileService fileService,
            ILogger<LogFileMonitor> logger,
            FileUploaderOptions options,
            IUploadStatusService uploadStatusService,
            IFileUploadingService fileUploadingService)
        {
            if (string.IsNullOrWhiteSpace(applicationName)) { throw new ArgumentException(nameof(applicationName)); }
            if (locationId == Guid.Empty) { throw new ArgumentException(nameof(locationId)); }
            if (terminalId <= 0) { throw new ArgumentException(nameof(terminalId)); }
            if (string.IsNullOrWhiteSpace(logFileFolder)) { throw new ArgumentException(nameof(logFileFolder)); }

            _applicationName = applicationName;
            _locationId = locationId;
            _terminalId = terminalId;
            _logFileFolder = logFileFolder;

            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _uploadStatusService = uploadStatusService ?? throw new ArgumentNullException(nameof(uploadStatusService));
            _fileUploadingService = fileUploadingService ?? throw new ArgumentNullException(nameof(fileUploadingService));

            _random = new Random(Guid.NewGuid().GetHashCode());

            _stopRequested = true;
        }

        /// <summary>
        /// Scheduler for the background loop; the default one unless a caller assigns another
        /// before Start.
        /// </summary>
        public TaskScheduler TaskScheduler
        {
            get => _taskScheduler ?? (_taskScheduler = TaskScheduler.Default);
            set => _taskScheduler = value;
        }

        public void Start()
        {
            // Already running, so a second Start is a no-op.
            if (!_stopRequested)
            {
                return;
            }

            _logger.LogDebug("Start requested");
            _stopRequested = false;
            _cancellationTokenSource = new CancellationTokenSource();

            var taskFactory = new TaskFactory(TaskScheduler);

            // StartNew with an async lambda returns a task wrapping the loop's task; neither is
            // awaited, so the loop runs detached.
            taskFactory.StartNew(async () => await StartInternal(_cancellationTokenSource.Token));
        }

        private async Task StartInternal(CancellationToken token)
        {
            _fileUploadingService.Start();
            while (!_stopRequested && !token.IsCancellationRequested)
            {
                // Random.Next excludes its upper bound: with the default 3600 seconds the wait
                // falls between 180 and 7199 seconds. Intervals below 20 give a lower bound of 0.
                var wait = _random.Next(_options.FolderMonitoringIntervalSeconds / 20, _options.FolderMonitoringIntervalSeconds * 2);
                _logger.LogDebug("Next log files scan at {Folder} is scheduled after {Time} seconds.", _logFileFolder, wait);
                // When Stop cancels the token, this delay throws TaskCanceledException, which ends
                // the loop through its task instead of through the while condition.
                await Task.Delay(TimeSpan.FromSeconds(wait), token);

                System.Collections.Generic.List<Match> matches;
                try
                {
                    // EnumerateFiles yields full paths, so the pattern runs against the folder
                    // part as well as the name.
                    matches = _fileService.GetFiles(_logFileFolder)
                                          .Select(x => Regex.Match(x, _options.FileNameRegexPattern))
                                          .Where(m => m.Success)
                                          .ToList();
                }
                catch (Exception ex)
                {
                    _logger.LogDebug(ex, "Failure listing files at {Folder}", _logFileFolder);
                    // A listing failure, for example a missing folder, skips this scan and waits
                    // again.
                    continue;
                }
                foreach (var match in matches)
                {
                    // Group 0 is the matched text; only the file name is kept and re-joined with
                    // the folder below.
                    var filePath = match.Groups[0].Value;
                    var fileName = Path.GetFileName(filePath);
                    try
                    {
                        // Every matching file is rehashed on every scan, so a file that changed
                        // since its upload gets a new hash and is queued again.
                        var fileHash = _fileService.CalculateHash(Path.Combine(_logFileFolder, fileName));

                        var uploaded = _uploadStatusService.IsFileUploaded(fileName, fileHash);
                        var queued = _fileUploadingService.IsQueued(fileHash);

                        // Either check alone is enough to skip: uploaded covers name plus hash,
                        // queued covers hash alone.
                        if (uploaded || queued)
                        {
                            _logger.LogDebug("File: {File}. Uploaded: {Uploaded} Queued: {Queued}, skip queuing.", filePath, uploaded, queued);
                            continue;
                        }

                        // Group 1 of the pattern must hold eight digits in yyyyMMdd form; anything
                        // else throws here and the catch below skips the file.
                        var fileDate = DateTime.ParseExact(match.Groups[1].Value, "yyyyMMdd", CultureInfo.InvariantCulture);

                        var absolutePath = Path.Combine(_logFileFolder, fileName);

                        var logFile = new LogFile
                        {
                            FilePath = absolutePath,
                            FileHash = fileHash,
                            FileDate = fileDate,
                            LocationId = _locationId,
                            TerminalId = _terminalId,
                            ApplicationName = _applicationName
                        };

                        // The return value is ignored; a duplicate or a stopped queue simply
                        // leaves the file for a later scan.
                        _fileUploadingService.Enqueue(logFile);
                    }
                    catch (Exception ex)
                    {
                        // Hash, lookup or date failures affect only this file; the loop goes on
                        // with the next match.
                        _logger.LogDebug(ex, "Failure processing file {File}", fileName);
                    }
                }
            }
        }

        public void Stop()
        {
            if (!_stopRequested)
            {
                _logger.LogDebug("Stop requested");
                _stopRequested = true;
                // Cancelling ends the loop's pending delay at once; the queue is then stopped,
                // dropping its pending files.
                _cancellationTokenSource.Cancel();
                _fileUploadingService.Stop();
            }
        }
    }
}
