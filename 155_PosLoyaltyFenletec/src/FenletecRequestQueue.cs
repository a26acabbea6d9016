using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// Sends the provider's background calls (configuration refresh, check-in, receipt details)
    /// off the caller's thread: each job is tried once at once, and a job that fails waits in the
    /// queue, under its account number, to be tried again on every tick of the retry timer.
    /// </summary>
    public class FenletecRequestQueue : IFenletecRequestQueue, IDisposable
    {
        private class Entry
        {
            public string RequestName;
            public string AccountNumber;
            public Action JobAction;
        }

        private const int DefaultRetryDelaySeconds = 60;
        private readonly ILogger _logger;
        private readonly Timer _timer;
        private ConcurrentQueue<Entry> _entries = new ConcurrentQueue<Entry>();
        private int _running;

        public FenletecRequestQueue(ILogger logger, int retryDelaySeconds = DefaultRetryDelaySeconds)
        {
            _logger = logger;
            _timer = new Timer(_ => RetryFailedJobs(), null, retryDelaySeconds * 1000, retryDelaySeconds * 1000);
        }

        public void AddRequestJob(string fenletecApiRequestName, string accountNumber, Action jobAction)
        {
            var entry = new Entry { RequestName = fenletecApiRequestName, AccountNumber = accountNumber, JobAction = jobAction };
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (!Run(entry))
                {
                    _entries.Enqueue(entry);
                }
            });
        }

        public bool IsRequestJobInQueue(string accountNumber)
        {
            return _entries.Any(i => i.AccountNumber == accountNumber);
        }

        private bool Run(Entry entry)
        {
            try
            {
                entry.JobAction();
                _logger?.LogInformation($"Fenletec request {entry.RequestName} for {entry.AccountNumber} completed");
                return true;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, $"Fenletec request {entry.RequestName} for {entry.AccountNumber} failed; it will be retried");
                return false;
            }
        }

        /// <summary>
        /// One pass over the jobs waiting when the tick starts; a tick that finds the previous
        /// pass still running does nothing.
        /// </summary>
        private void RetryFailedJobs()
        {
            if (Interlocked.Exchange(ref _running, 1) == 1)
            {
                return;
            }
            try
            {
                var entries = _entries;
                for (var count = entries.Count; count > 0 && entries.TryDequeue(out var entry); count--)
                {
                    if (!Run(entry))
                    {
                        entries.Enqueue(entry);
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref _running, 0);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        /// <summary>
        /// Stops the retries and drops the jobs still waiting.
        /// </summary>
        public void Terminate()
        {
            _logger?.LogInformation($"Fenletec request queue terminated with {_entries.Count} jobs waiting");
            Dispose();
            _entries = new ConcurrentQueue<Entry>();
        }
    }
}
