/*
 * Polls the local error store and hands the stored errors to the reporting queue in batches, on a
 * background loop that Start begins and Stop ends. Each cycle waits until every task queued in the
 * previous cycle has completed. It then reads up to ErrorReportBatchSize ×
 * MaximumConcurrentTaskCount rows, splits them into tasks and enqueues them. Rows reported
 * successfully are deleted by the tasks, so later reads return new rows, while rows left behind
 * are read again. Start also starts the queue and Stop stops it, so both share one lifecycle.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public class ErrorReportingMonitor : IErrorReportingMonitor
    {
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ICriticalErrorRepository _criticalErrorRepository;
        private DateTimeOffset? _lastSearchedTime;
        private readonly ILogger<ErrorReportingMonitor> _logger;
        private readonly ErrorReportingOptions _options;
        private readonly IReportingTaskFactory _reportingTaskFactory;
        private readonly IReportingTaskQueue _reportingTaskQueue;
        private bool _stopRequested;
        private TaskScheduler _taskScheduler;

        public ErrorReportingMonitor(
                    ICriticalErrorRepository criticalErrorRepository,
                    IReportingTaskFactory reportingTaskFactory,
                    IReportingTaskQueue reportingTaskQueue,
                    IOptions<ErrorReportingOptions> options,
                    ILogger<ErrorReportingMonitor> logger)
        {
            _criticalErrorRepository = criticalErrorRepository ?? throw new ArgumentNullException(nameof(criticalErrorRepository));
            _reportingTaskFactory = reportingTaskFactory ?? throw new ArgumentNullException(nameof(reportingTaskFactory));
            _reportingTaskQueue = reportingTaskQueue ?? throw new ArgumentNullException(nameof(reportingTaskQueue));

            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // A new monitor counts as stopped, so IsRunning is false and the first Start proceeds.
            _stopRequested = true;
        }

        public TaskScheduler TaskScheduler
        {
            // Start reads this once to build its TaskFactory, so a replacement scheduler must be
            // set before Start.
            get => _taskScheduler ?? (_taskScheduler = TaskScheduler.Default);
            set => _taskScheduler = value;
        }

        public bool IsRunning => !_stopRequested;

        public void Start()
        {
            if (!_stopRequested)
            {
                return;
            }

            _logger.LogDebug("Start requested");

            _lastSearchedTime = null;
            _stopRequested = false;
            _cancellationTokenSource = new CancellationTokenSource();
            // The loop runs on the chosen scheduler; the returned task is discarded and nothing
            // awaits the loop.
            var _ = new TaskFactory(TaskScheduler).StartNew(async () => { await StartInternal(_cancellationTokenSource.Token).ConfigureAwait(false); });
        }

        private async Task StartInternal(CancellationToken token)
        {
            _reportingTaskQueue.Start();

            List<TaskCompletionSource<bool>> _queuedTasks = new List<TaskCompletionSource<bool>>();
            StringBuilder sb = new StringBuilder();

            // Cancelling the token makes the Task.Delay below throw, which leaves the loop; the
            // flag check ends it at the next pass if a delay had already finished.
            while (!_stopRequested && !token.IsCancellationRequested)
            {
                try
                {
                // New rows are fetched only once all earlier tasks have completed, so this loop
                // keeps at most MaximumConcurrentTaskCount batches in flight.
                if (_queuedTasks.All(x => x.Task.IsCompleted))
                {
                    if (_queuedTasks.Count > 0)
                    {
                        _logger.LogInformation($"ErrorReporting tasks completed:{Environment.NewLine}{sb}");
                    }

                    _queuedTasks.Clear();
                    sb.Clear();

                    // Search for errors while the queue has room to add other tasks
                    int runningCount = 0;
                    // With the defaults, 200 × 2 = 400 rows are read per cycle.
                    var errors = await _criticalErrorRepository.GetLimitedAsync(_options.ErrorReportBatchSize * _options.MaximumConcurrentTaskCount).ConfigureAwait(false);
                    if (errors.Count > 0)
                    {
                        do
                        {
                            // GetRange takes the next slice: for 250 errors the first task gets
                            // rows 0–199 and the second rows 200–249, and runningCount ends at 250
                            // so the loop stops; new tasks start at retry count 0.
                            var task = _reportingTaskFactory.Create(
                                errors.GetRange(runningCount, Math.Min(_options.ErrorReportBatchSize, errors.Count - runningCount)),
                                0);
                            sb.AppendLine($"TaskId: {task.TaskId}");
                            _queuedTasks.Add(_reportingTaskQueue.Enqueue(task));
                            runningCount += task.Errors.Count;

                            _logger.LogInformation("Batch queuing locally persisted errors for reporting. Count: {Count}/{Total}", runningCount, errors.Count);
                        }
                        while (runningCount < errors.Count);
                        _logger.LogInformation($"ErrorReporting tasks queued:{Environment.NewLine}{sb}");
                    }
                }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to queue locally persisted errors for reporting");
                }
                // The pause applies after every pass, including passes that found earlier work
                // still pending or that threw.
                await Task.Delay(TimeSpan.FromSeconds(_options.TaskMonitoringIntervalSeconds), token).ConfigureAwait(false);
            }
        }

        public void Stop()
        {
            if (!_stopRequested)
            {
                _logger.LogDebug("Stop requested");

                _stopRequested = true;
                // Cancellation ends the loop's delay at once; stopping the queue then completes
                // any pending tasks with false.
                _cancellationTokenSource.Cancel();
                _reportingTaskQueue.Stop();
            }
        }
    }
}
