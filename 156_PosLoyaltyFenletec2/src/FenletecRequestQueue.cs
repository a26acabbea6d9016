/*
 * Runs request actions in the background and retries them until they succeed. AddRequestJob makes
 * the first attempt on the thread pool. A failed action is stored with its account number and
 * request name in a concurrent queue. A timer, set to 60 seconds by default, drains that queue on
 * each tick and puts failures back at the tail, so they are tried again on later ticks. Terminate
 * stops the timer and drops whatever is still queued.
 */
using Syrator.Foundation;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Windows;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecRequestQueue : IDisposable, IFenletecRequestQueue
    {
        /// <summary>
        /// Bookkeeping for one failed job; Attempts counts every try, including the first one on
        /// the thread pool.
        /// </summary>
        private class FenletecRequestQueueEntry
        {
            public string AccountNumber;
            public int Attempts;
            public bool Completed;
            public string FenletecApiRequestName;
            public Action JobAction;
            public string GetRequestDescription()
            { 
                return $"[Account# : {AccountNumber}, FenletecApiRequestName : {FenletecApiRequestName}]";
            }
        }

        private const int DefaultTimerRetryDelayInSeconds = 60;
        private readonly ILogger _logger;
        private readonly int _timerRetryDelay;
        private readonly Timer _timer;

        /// <summary>
        /// Not readonly because Terminate swaps in a new empty queue.
        /// </summary>
        private ConcurrentQueue<FenletecRequestQueueEntry> _queueEntries;
        /// <summary>
        /// Marks a timer tick as still draining, so an overlapping tick returns early.
        /// </summary>
        private bool _queueInProgress;

        public FenletecRequestQueue(int timerRetryDelayInSeconds, ILogger logger)
        {
            _logger = logger;
            _queueEntries = new ConcurrentQueue<FenletecRequestQueueEntry>();
            // The delay is converted to milliseconds, 60 seconds giving 60000. It is used as both
            // the first due time and the period, so the first retry pass starts one full delay
            // after construction.
            _timerRetryDelay = timerRetryDelayInSeconds * 1000;
            _timer = new Timer(ProcessQueueEntries, null, _timerRetryDelay, _timerRetryDelay);

            LogInformation($"Queue Initialized. Timer delay is {timerRetryDelayInSeconds} seconds");
        }

        public FenletecRequestQueue() : this(
            timerRetryDelayInSeconds: FenletecRequestQueue.DefaultTimerRetryDelayInSeconds,
            logger: PosWindowsClient.Instance.LoggerFactory.CreateLogger<FenletecRequestQueue>())
        {
        }

        public void AddRequestJob(string fenletecApiRequestName, string accountNumber, Action jobAction)
        {
            // The caller returns at once. An entry is queued only if this first attempt throws,
            // and it starts with Attempts = 1.
            ThreadPool.QueueUserWorkItem((i) =>
            {
                if (!ProcessJob(jobAction))
                {
                    var entry = new FenletecRequestQueueEntry()
                    {
                        Attempts = 1,
                        AccountNumber = accountNumber,
                        Completed = false,
                        FenletecApiRequestName = fenletecApiRequestName,
                        JobAction = jobAction
                    };

                    LogInformation($"Failed for the first time for {entry.GetRequestDescription()}");
                    _queueEntries.Enqueue(entry);
                }
                else
                {
                    LogInformation($"Successfully pre-completed request [Account#: {accountNumber}, FenletecApiRequestName: {fenletecApiRequestName}]");
                }
            });
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }

        public bool IsRequestJobInQueue(string accountNumber)
        {
            // Only queued entries are searched. A job still on its first thread-pool attempt, or
            // one taken out by a running tick, is not found.
            return _queueEntries.FirstOrDefault(i=>i.AccountNumber== accountNumber) is not null;
        }

        private void LogDiagnostic(string message)
        {
            _logger?.LogDebug($"{nameof(FenletecRequestQueue)} : {message}");
        }

        private void LogInformation(string message)
        {
            _logger?.LogInformation($"{nameof(FenletecRequestQueue)} : {message}");
        }

        private void LogExceptionDetails(Exception e)
        {
            // One level of LoyaltyException wrapping is removed, so the underlying cause is the
            // one logged.
            if (e is LoyaltyException && e.InnerException != null)
            {
                e = e.InnerException;
            }

            if (e is WebException we)
            {
                LogInformation("WebException occurred." + Environment.NewLine +
                    $"HTTP Code: {we.Status}{Environment.NewLine}" +
                    "Message: " + we.Message + Environment.NewLine +
                    "Stack:" + Environment.NewLine + we.StackTrace);
            }
            else
            {
                LogInformation("Exception occurred." + Environment.NewLine +
                    "Message: " + e.Message + Environment.NewLine +
                    "Stack:" + Environment.NewLine + e.StackTrace);
            }
        }

        /// <summary>
        /// Catches every exception and reports it as false, so neither the thread-pool work item
        /// nor the timer callback throws.
        /// </summary>
        protected virtual bool ProcessJob(Action jobAction)
        {
            try
            {
                jobAction();
            }
            catch (Exception ex)
            {
                LogExceptionDetails(ex);
                return false;
            }

            return true;
        }

        private void ProcessQueueEntries(object state)
        {
            if (_queueEntries.IsEmpty)
            {
                LogDiagnostic("Nothing to be processed");
                return;
            }

            if (_queueInProgress)
            {
                LogDiagnostic("Previous run still processing, skipping new run");
                return;
            }

            lock (this)
            {
                _queueInProgress = true;
            }

            // Count is read again on every pass while failed entries go back to the tail. With two
            // entries that both fail, each is tried once and the loop stops at i = 2.
            for (var i = 0; i < _queueEntries.Count; i++)
            {
                if (_queueEntries.TryDequeue(out var entry))
                {
                    if (entry == null)
                    {
                        LogDiagnostic("Queue is empty");
                        break;
                    }

                    // The first timer retry of an entry logs 2 attempts, because the thread-pool
                    // try counted as 1.
                    entry.Attempts++;
                    if (ProcessJob(entry.JobAction))
                    {
                        LogInformation($"Successfully completed request {entry.GetRequestDescription()} in " +
                                       $"{entry.Attempts} attempts");
                        // A successful entry is not enqueued again, so it leaves the queue here.
                        entry.Completed = true;
                    }
                    else
                    {
                        LogInformation($"Failed request {entry.GetRequestDescription()}  after " +
                                       $"{entry.Attempts} attempts");
                        _queueEntries.Enqueue(entry);
                    }
                }
                else
                {
                    LogDiagnostic($"Fenletec queue: Failed trying to process queue entries");
                    break;
                }
            }

            lock (this)
            {
                _queueInProgress = false;
            }
        }

        public void Terminate()
        {
            // Disposing stops future ticks, and replacing the queue discards the pending entries
            // without running them.
            LogInformation($"Terminating with {_queueEntries.Count} entries left in queue");
            Dispose();
            _queueEntries = new ConcurrentQueue<FenletecRequestQueueEntry>();
        }
    }
}
