/*
 * Runs loyalty API actions in the background and retries failed ones on a timer. AddRequestJob
 * tries an action once on the thread pool and queues it only if it throws. A periodic timer then
 * calls ProcessQueue, which retries queued entries and puts failures back at the end. Instance
 * lazily creates a shared queue with a 60-second delay and the host logger. Terminate stops the
 * timer and discards pending entries.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;

using Syrator.Foundation;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;

namespace Pos.Loyalty.SessionM {
    public interface ISessionMRequestQueue : IDisposable
    {
        void AddRequestJob(string sessionMApiRequestName, string offerId, Action jobAction);
        void Terminate();
    }

    public class SessionMRequestQueue : ISessionMRequestQueue
    {
        /// <summary>
        /// One pending retry: the action plus the names used in log messages and an attempt count.
        /// </summary>
        private class SessionMRequestQueueEntry
        {
            /// <summary>
            /// OfferId and SessionMApiRequestName appear only in log descriptions; the retry itself
            /// runs JobAction.
            /// </summary>
            public string OfferId;
            public int Attempts;
            public bool Completed;
            public string SessionMApiRequestName;
            public Action JobAction;

            public string GetRequestDescription()
            {
                return "[Offer# : " + OfferId + ", SessionMApiRequestName : " + SessionMApiRequestName + "]";
            }
        }

        /// <summary>
        /// Given in seconds; the constructor converts it to milliseconds.
        /// </summary>
        private const int DefaultTimerRetryDelayInSeconds = 60;

        private ILogger _logger;
        private readonly int _timerRetryDelay;

        static SessionMRequestQueue _instance = null;

        private ConcurrentQueue<SessionMRequestQueueEntry> _queueEntries;
        private bool _queueInProgress = false;
        private Timer _timer;

        /// <summary>
        /// Created on first access using the parameterless constructor.
        /// </summary>
        public static ISessionMRequestQueue Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SessionMRequestQueue();
                }
                return _instance;
            }
        }

        public SessionMRequestQueue(int timerRetryDelayInSeconds, ILogger logger)
        {
            _logger = logger;
            _queueEntries = new ConcurrentQueue<SessionMRequestQueueEntry>();
            _timerRetryDelay = timerRetryDelayInSeconds * 1000;
            // With the default of 60, the first tick comes after 60000 ms and then repeats every
            // 60000 ms.
            _timer = new System.Threading.Timer(ProcessQueue, null, _timerRetryDelay, _timerRetryDelay);
            LogInformation(string.Format("Queue Initialized.Timer delay is {0} seconds", timerRetryDelayInSeconds));
        }

        public SessionMRequestQueue() : this(DefaultTimerRetryDelayInSeconds, ((Component)PosWindowsClient.Instance).LoggerFactory.CreateLogger<SessionMRequestQueue>())
        {
        }

        public void AddRequestJob(string sessionMApiRequestName, string offerId, Action jobAction)
        {
            // The caller does not wait for the first attempt. Only a failed first attempt reaches
            // the queue, already counted as attempt 1.
            ThreadPool.QueueUserWorkItem(i =>
            {
                var success = ProcessJob(jobAction);
                if (!success)
                {
                    var e = new SessionMRequestQueueEntry
                    {
                        Attempts = 1,
                        OfferId = offerId,
                        Completed = false,
                        SessionMApiRequestName = sessionMApiRequestName,
                        JobAction = jobAction,
                    };
                    _queueEntries.Enqueue(e);
                }
            });
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the timer is released. Queued entries stay in memory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }

        private void LogDiagnostic(string message)
        {
            _logger.LogDebug("SessionMRequestQueue : " + message);
        }

        private void LogInformation(string message)
        {
            _logger.LogInformation("SessionMRequestQueue : " + message);
        }

        /// <summary>
        /// One LoyaltyException layer is unwrapped to its inner exception before logging. A
        /// WebException logs its Status value and message; any other exception logs its message and
        /// stack trace.
        /// </summary>
        private void ProcessException(Exception e)
        {
            if (e is LoyaltyException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            if (e is WebException webException)
            {
                LogInformation(
               $"HTTP Code: {webException.Status}, Message: {webException.Message}" + Environment.NewLine + webException.StackTrace
               );
            }
            else
            {
                LogInformation(
                    "Message: " + e.Message + Environment.NewLine + e.StackTrace
                    );
            }
        }

        /// <summary>
        /// Turns any exception from the action into false after logging it, so a failing job never
        /// escapes to the thread pool or the timer.
        /// </summary>
        private bool ProcessJob(Action jobAction)
        {
            try
            {
                jobAction();
            }
            catch (Exception e)
            {
                ProcessException(e);
                return false;
            }
            return true;
        }

        private void ProcessQueue(object state)
        {
            // Skips the pass when there is nothing queued, or when an earlier timer callback is
            // still working through the queue.
            if (_queueEntries.IsEmpty || _queueInProgress == true)
            {
                LogDiagnostic("Nothing to be processed");
                return;
            }

            lock (this) 
            { 
                _queueInProgress = true; 
            }

            // Count is read again on every iteration. If 3 entries all fail, the count stays 3 and
            // each is tried once. If all succeed, the count drops to 2 and then 1 while i climbs
            // to 2, so the last entry waits for the next tick.
            for (int i = 0; i < _queueEntries.Count; i++)
            {
                SessionMRequestQueueEntry e;

                if (_queueEntries.TryDequeue(out e))
                {
                    if (e == null)
                    {
                        LogDiagnostic("Queue is empty");
                        break;
                    }

                    // Attempts only feeds the log. An entry stays queued until its action succeeds
                    // or Terminate runs.
                    e.Attempts++;

                    var success = ProcessJob(e.JobAction);
                    if (success)
                    {
                        LogInformation("Successfully Completed request " + e.GetRequestDescription() + " in " + 
                            string.Format("{0} attemps",e.Attempts));
                        e.Completed = true;
                    }
                    else
                    {
                        LogInformation("Failed request " + e.GetRequestDescription() + "  after " +
                            string.Format("{0} attempts",e.Attempts));
                        // A failed entry goes back to the end of the queue for a later try.
                        _queueEntries.Enqueue(e);
                    }
                }
                else
                {
                    LogInformation("Failed trying to process the queue");
                    break;
                }
            }

            lock (this) 
            { 
                _queueInProgress = false; 
            }
        }

        /// <summary>
        /// The timer is disposed and a fresh empty queue replaces the old one, so pending entries
        /// are dropped. A first attempt still running on the thread pool can still add its entry to
        /// the new queue.
        /// </summary>
        public void Terminate()
        {
            LogInformation(string.Format("Terminating with {0} entries left in queue", _queueEntries.Count));
            _timer.Dispose();
            _queueEntries = new ConcurrentQueue<SessionMRequestQueueEntry>();
        }
    }
}
