using System;
using System.Threading;

namespace Pos.Register.DataPublisher.Configuration
{
    /// <summary>
    /// Service responsible for managing the refresh and calling of callback operations.
    /// </summary>
    internal sealed class RefreshTimerService : IDisposable
    {
        /// <summary>
        /// A period of -1 ms makes every countdown one-shot. The owner re-arms it through
        /// SetSuccess, SetError or SetNewInterval.
        /// </summary>
        private static readonly TimeSpan NoPeriod = TimeSpan.FromMilliseconds(-1);
        private readonly TimeSpan _reattemptTimerIntervalTimeSpan;
        private TimeSpan _refreshTimerIntervalTimeSpan;
        private readonly Action CallbackFunction;
        private Timer _refreshTimer;

        /// <summary>
        /// Constructor for <see cref="RefreshTimerService"/>
        /// </summary>
        /// <param name="timerCallback">The operation to be called after an interval countdown</param>
        /// <param name="refreshTimerIntervalInSeconds">The default interval in seconds.</param>
        /// <param name="reattemptTimerIntervalInSeconds">The reattempt interval in seconds upon failure.</param>
        public RefreshTimerService(Action timerCallback, int refreshTimerIntervalInSeconds,
            int reattemptTimerIntervalInSeconds)
        {
            _refreshTimerIntervalTimeSpan = TimeSpan.FromSeconds(refreshTimerIntervalInSeconds);
            _reattemptTimerIntervalTimeSpan = TimeSpan.FromSeconds(reattemptTimerIntervalInSeconds);
            CallbackFunction = timerCallback;
            // The countdown starts in the constructor, so the callback can fire before the owner
            // has finished setting up.
            _refreshTimer = new Timer(RefreshTimerCallback, null,
                _refreshTimerIntervalTimeSpan, NoPeriod);
        }

        private void RefreshTimerCallback(object state)
        {
            // Invoked on a thread-pool timer thread.
            CallbackFunction.Invoke();
        }

        /// <summary>
        /// Set the next interval based on a standard callback scenario.
        /// </summary>
        public void SetSuccess()
        {
            SetNextTimer(false);
        }

        /// <summary>
        /// Set the next interval based off a failed callback scenario.
        /// </summary>
        public void SetError()
        {
            SetNextTimer(true);
        }

        /// <summary>
        /// Set the next interval time based on the provided time in seconds.
        /// </summary>
        /// <param name="intervalTimeInSeconds">Time to wait for next occurrence in seconds.</param>
        public void SetNewInterval(int intervalTimeInSeconds)
        {
            // The comparison is in whole seconds. An unchanged interval returns without restarting
            // the running countdown.
            if ((int)_refreshTimerIntervalTimeSpan.TotalSeconds == intervalTimeInSeconds)
            {
                return;
            }
            
            // Stores the new default that later SetSuccess calls reuse. For example, 2160 s
            // becomes 00:36:00.
            _refreshTimerIntervalTimeSpan = new TimeSpan(0, 0, intervalTimeInSeconds);
            _refreshTimer.Change(_refreshTimerIntervalTimeSpan, NoPeriod);
        }

        private void SetNextTimer(bool shouldReattempt)
        {
            // A reattempt uses the short interval once and leaves the stored refresh interval
            // unchanged.
            var nextTime = shouldReattempt ? _reattemptTimerIntervalTimeSpan : _refreshTimerIntervalTimeSpan;
            if (_refreshTimer == null)
            {
                // The timer is re-created if it is null; the constructor always creates one, so
                // this applies only after Dispose.
                _refreshTimer = new Timer(RefreshTimerCallback, null, nextTime, NoPeriod);
                return;
            }

            _refreshTimer.Change(nextTime, NoPeriod);
        }
        
        public void Dispose()
        {
            if (_refreshTimer != null)
            {
                _refreshTimer.Dispose();
                _refreshTimer = null;
            }
        }
    }
}
