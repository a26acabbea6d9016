/*
 * Runs reporting tasks through a TPL Dataflow pipeline: a buffer block receives tasks, a transform
 * block waits out each task's retry delay, and an action block executes up to
 * MaximumConcurrentTaskCount tasks at once. A concurrent dictionary records tasks queued but not
 * yet started, so Stop can complete them with false and the action block can skip them. A task
 * whose ExecuteAsync throws is rebuilt with the next retry count and queued again until
 * MaximumRetryCount is exceeded. Start builds a fresh pipeline, and Enqueue refuses tasks while
 * none exists.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public class ReportingTaskQueue : IReportingTaskQueue
    {
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ILogger<ReportingTaskQueue> _logger;
        private readonly ErrorReportingOptions _options;
        /// <summary>
        /// Only the keys matter: they are the queued tasks not yet started, so the dictionary acts
        /// as a concurrent set.
        /// </summary>
        private readonly ConcurrentDictionary<IReportingTask, byte> _pendingTasks = new ConcurrentDictionary<IReportingTask, byte>();
        /// <summary>
        /// Null until Start and again after Stop; Enqueue reads it to decide whether the queue is
        /// running.
        /// </summary>
        private BufferBlock<IReportingTask> _reportingTaskBlock;
        private readonly IReportingTaskFactory _reportingTaskFactory;
        private TaskScheduler _taskScheduler;

        public ReportingTaskQueue(
            IReportingTaskFactory reportingTaskFactory, 
            IOptions<ErrorReportingOptions> options, 
            ILogger<ReportingTaskQueue> logger)
        {
            _reportingTaskFactory = reportingTaskFactory ?? throw new ArgumentNullException(nameof(reportingTaskFactory));

            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public TaskScheduler TaskScheduler
        {
            get => _taskScheduler ?? (_taskScheduler = TaskScheduler.Default);
            set => _taskScheduler = value;
        }

        private (BufferBlock<IReportingTask> taskQueueBlock, CancellationTokenSource cancellationTokenSource) BuildDataflowBlocks(
            int maxConcurrentTaskCount, 
            TaskScheduler taskScheduler)
        {
            // One token source per pipeline lets Stop cancel the blocks and any pending retry
            // delays together.
            var cancellationTokenSource = new CancellationTokenSource();
            var dataflowBlockOptions = new ExecutionDataflowBlockOptions
            {
                CancellationToken = cancellationTokenSource.Token,
                TaskScheduler = taskScheduler,
            };

            // Buffer block holds onto tasks until they're needed by the downstream blocks
            var taskQueueBlock = new BufferBlock<IReportingTask>(dataflowBlockOptions);

            // Transform block gets the tasks from buffer as they're needed and then delays them when retrying
            var transformTaskBlock = new TransformBlock<IReportingTask, IReportingTask>(async x =>
            {
                // The transform block runs with the default single degree of parallelism, so one
                // task waiting out its delay holds back those behind it.
                int retryDelay = GetRetryDelay(x.RetryCount);
                if (retryDelay > 0)
                {
                    await Task
                    .Delay(TimeSpan.FromSeconds(retryDelay), cancellationTokenSource.Token)
                    .ConfigureAwait(false);
                }

                return x;
            }, dataflowBlockOptions);

            // Action block attempts to execute the task when delay is finished (or no delay)
            var actionTaskBlock = new ActionBlock<IReportingTask>(async x =>
            {
                // Stop removes tasks from this set and completes them, so a task it already
                // handled is dropped here instead of run; removing before execution also keeps
                // Stop from completing a task that is already running.
                if (!_pendingTasks.TryRemove(x, out _))
                {
                    return;
                }

                try
                {
                    // Attempt
                    await x
                        .ExecuteAsync()
                        .ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    _logger.LogWarning(exception, "Error reporting failed; skipping.");

                    // Example with defaults: failures requeue at retries 1 to 5 after 20, 40, 80,
                    // 160 and 320 s; a failure at retry 5 gives 6, which exceeds 5, so retrying
                    // stops after six attempts and the rows stay in the store.
                    var retryCount = x.RetryCount + 1;

                    // Check to see if we've already retried too many times
                    if (retryCount > _options.MaximumRetryCount)
                    {
                        _logger.LogInformation("Failed task reached allowed max retries; skipping. Retry count: {Retry}", retryCount);
                        return;
                    }

                    // Create a new task with the current retry count, then queue that task to be retried later
                    var nextTask = _reportingTaskFactory.Create(x.Errors, retryCount);
                    _logger.LogInformation("Requeue failed task. Retry count: {Retry}", retryCount);
                    // Enqueue re-adds the new task to the pending set and posts it, or completes
                    // it with false if the queue has been stopped.
                    Enqueue(nextTask);
                }
            }, new ExecutionDataflowBlockOptions
            {
                CancellationToken = cancellationTokenSource.Token,
                MaxDegreeOfParallelism = maxConcurrentTaskCount,
                TaskScheduler = taskScheduler,
                EnsureOrdered = true,
            });

            // Link the blocks together
            taskQueueBlock.LinkTo(transformTaskBlock);
            transformTaskBlock.LinkTo(actionTaskBlock);

            return (taskQueueBlock, cancellationTokenSource);
        }

        public TaskCompletionSource<bool> Enqueue(IReportingTask reportingTask)
        {
            var completion = reportingTask.Completion;
            if (_reportingTaskBlock == null)
            {
                completion.SetResult(false);
                _logger.LogDebug("Task is not queued while queue is in a stopped state.");
                return completion;
            }

            string message;
            // Added before Post so the action block, which may pick the task up at once, finds it
            // in the set.
            _pendingTasks.TryAdd(reportingTask, 0);
            if (_reportingTaskBlock.Post(reportingTask))
            {
                message = "Task queued for processing.";
            }
            else
            {
                message = "Task not queued for processing.";
                // Only the caller that removes the entry sets the result, so this branch and a
                // concurrent Stop cannot both complete it.
                if (_pendingTasks.TryRemove(reportingTask, out _))
                {
                    completion.SetResult(false);
                }
            }
            _logger.LogDebug(message);

            return completion;
        }

        private int GetRetryDelay(int retryCount)
        {
            if (retryCount == 0)
            {
                return 0;
            }

            // The delay doubles per retry: with InitialRetryDelaySeconds 20, retry 1 waits 20 s
            // and retry 3 waits 20 × 4 = 80 s.
            return _options.InitialRetryDelaySeconds * (int)Math.Pow(2, retryCount - 1);
        }

        public void Start()
        {
            (var taskQueueBlock, var cancellationTokenSource) = BuildDataflowBlocks(_options.MaximumConcurrentTaskCount, TaskScheduler);
            _reportingTaskBlock = taskQueueBlock;
            _cancellationTokenSource = cancellationTokenSource;

            _logger.LogDebug("Queue has been started.");
        }

        public void Stop()
        {
            _cancellationTokenSource?.Cancel();
            // Tasks still buffered or delayed are cancelled with the blocks, and their completions
            // are set to false here.
            _reportingTaskBlock = null;
            // Each pending task is completed with false once; TryRemove leaves a task the action
            // block has already taken to finish on its own.
            foreach (var pendingTask in _pendingTasks.Keys)
            {
                if (_pendingTasks.TryRemove(pendingTask, out _))
                {
                    pendingTask.Completion.TrySetResult(false);
                }
            }

            _logger.LogDebug("Queue has been stopped.");
        }
    }
}
