/*
 * Runs a bool function on a one-shot timer after a delay and keeps retrying it until it returns
 * true. ScheduleIfNotExists arms the timer at most once at a time, with an optional random jitter
 * of up to one more interval. The callback clears Scheduled, runs the function, and reschedules on
 * false or on an exception. Scheduled and the disposed flag are read and changed under _lock.
 * FunctionToRun must be set before scheduling and cannot be replaced while a run is pending.
 * Dispose cancels any pending run and disposes the timer.
 */
using System;
using System.Threading;
using Syrator.Foundation.Extensions;
using Pos.Windows.Logging;

namespace Pos.Windows.Tasks
{
    public class RetryingScheduledTaskManager : IRetryingScheduledTaskManager, IDisposable
    {
        private readonly long _defaultInterval;
        private Func<bool> _functionToRun;
        private bool _isDisposed;
        private readonly Timer _timer;
        private readonly object _lock = new object();

        public Func<bool> FunctionToRun
        {
            set
            {
                // Scheduled is cleared when the callback starts, so this guard covers only the
                // wait before a run, not the run itself.
                if (Scheduled)
                {
                    throw new ArgumentException(
                        BaseLoggingHelper.CreateLogMessage<RetryingScheduledTaskManager>(
                            "scheduled functions CANNOT CHANGE while RUNNING",
                            nameof(FunctionToRun)));
                }
                _functionToRun = value ?? throw new ArgumentException(
                    BaseLoggingHelper.CreateLogMessage<RetryingScheduledTaskManager>(
                        "function CANNOT be NULL",nameof(FunctionToRun)));
            }
        }

        public bool Scheduled { get; private set; }

        public RetryingScheduledTaskManager(long interval)
        {
            _defaultInterval = interval;
            // Created with no due time, so nothing fires until ScheduleIfNotExists calls Change.
            _timer = new Timer(Timer_Callback);
        }

        public void CancelPendingTask()
        {
            lock (_lock)
            {
                if (Scheduled && Scheduled && !_isDisposed)
                {
                    _timer.Stop();
                    Scheduled = false;
                }
            }
        }
        
        public void Dispose()
        {
            // Repeated Dispose calls do nothing.
            if (_isDisposed)
                return;

            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _timer != null)
            {
                // Runs before the lock below and while _isDisposed is still false, so it can still
                // clear Scheduled.
                CancelPendingTask();
                lock (_lock)
                {
                    _timer.DisposeCorrectly();
                    _timer.Dispose();
                    _isDisposed = true;
                }
            }
        }
        
        private long GetScheduleDelayInterval(bool addJitter)
        {
            var jitter = 0;
            if (addJitter)
            {
                // Jitter lies in [0, interval), so with an interval of 1000 the delay falls
                // between 1000 and 1999.
                jitter = new Random().Next(Convert.ToInt32(_defaultInterval));
            }
            return _defaultInterval + jitter;
        }
        
        public bool ScheduleIfNotExists(bool addJitter = false)
        {
            if (_functionToRun == null)
            {               
                throw new ArgumentException(
                    BaseLoggingHelper.CreateLogMessage<RetryingScheduledTaskManager>(
                        "NEED to specify FUNCTION to RUN", nameof(ScheduleIfNotExists)));

            }
            if (_timer == null)
            {
                return false;
            }
            // Unlocked check as a fast path; it is repeated under the lock because another thread
            // may schedule in between.
            if (!Scheduled)
            {
                lock (_lock)
                {
                    if (!Scheduled && !_isDisposed)
                    {
                        Scheduled = true;
                        // A period of -1 makes the timer fire once; each retry is armed again from
                        // the callback.
                        _timer.Change(GetScheduleDelayInterval(addJitter), -1);
                        return true;
                    }
                }
            }
            return false;
        }

        private void Timer_Callback(object state)
        {
            lock (_lock)
            {
                // A tick already queued when CancelPendingTask ran finds Scheduled false and does
                // nothing.
                if (!Scheduled)
                {
                    return;
                }
                // Cleared before the function runs so the retry in finally can schedule again.
                Scheduled = false;
            }

            var taskComplete = false;
            try
            {
                // Runs outside the lock so scheduling and cancelling are not blocked during a long
                // call.
                taskComplete = _functionToRun.Invoke();
            }
            catch (Exception)
            {
                taskComplete = false;
            }
            finally
            {
                if (taskComplete)
                {
                    // Scheduled is already false here unless something scheduled a new run during
                    // the call, in which case that run is cancelled too.
                    CancelPendingTask();
                }
                else
                {
                    // A false result or an exception schedules a retry after the interval with no
                    // jitter.
                    ScheduleIfNotExists();
                }
            }
        }
    }
}
