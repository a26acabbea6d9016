using System;
using System.Timers;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines reconnect manager.
    /// </summary>
    internal class ReconnectManager : IDisposable
    {
        /// <summary>
        /// This serialises timer callbacks so that overlapping elapsed events cannot run two
        /// reconnects at once.
        /// </summary>
        private readonly object _reconnectCallbackLock = new object();
        private bool _isDisposed;
        private Action _reconnectFunc;
        private Timer _reconnectTimer;

        /// <summary>
        /// Gets enabled indicator.
        /// </summary>
        internal bool Enabled => _reconnectTimer?.Enabled ?? false;

        /// <summary>
        /// Disable reconnecting.
        /// </summary>
        internal void Disable()
        {
            // A no-op when Initialize never ran, which happens when ReconnectInterval is 0 or
            // less.
            _reconnectTimer?.Stop();
        }

        /// <summary>
        /// Dispose instance.
        /// </summary>
        public void Dispose()
        {
            // Check disposal
            if (_isDisposed) return;

            // Dispose
            Dispose(true);

            // Disable finalization
            GC.SuppressFinalize(this);

            // Update state
            _isDisposed = true;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The timer is stopped and unsubscribed before disposal so that no later elapsed event
            // calls back into a disposed connection.
            if (disposing && _reconnectTimer != null)
            {
                // Stop timer
                _reconnectTimer.Stop();
                // Unsubscribe
                _reconnectTimer.Elapsed -= ReconnectTimerOnElapsed;
                // Dispose timer
                _reconnectTimer.Dispose();
                // Clear timer
                _reconnectTimer = null;
            }
        }

        /// <summary>
        /// Enable reconnecting.
        /// </summary>
        /// <param name="interval">Reconnect interval</param>
        internal void Enable(int interval)
        {
            // This requires Initialize to have run first. Otherwise the timer is null and this
            // throws.
            _reconnectTimer.Interval = interval;
            _reconnectTimer.Start();
        }

        /// <summary>
        /// Initialize reconnect manager.
        /// </summary>
        /// <param name="reconnectFunc">Function to invoke on reconnect</param>
        /// <param name="interval">Reconnect interval</param>
        internal void Initialize(Action reconnectFunc, int interval)
        {
            // Create reconnect timer
            _reconnectTimer = new Timer(interval);
            // The timer repeats by default. Reconnect disables it on entry, and the next
            // Disconnect enables it again.
            _reconnectTimer.Elapsed += ReconnectTimerOnElapsed;
            // The callback runs on a thread-pool thread under the callback lock, and the enabled
            // check inside drops ticks that arrive after Disable.
            _reconnectFunc = reconnectFunc;
        }

        /// <summary>
        /// Timer elapsed event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="elapsedEventArgs">Event arguments</param>
        private void ReconnectTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Get reconnect lock
            lock (_reconnectCallbackLock)
            {
                // Check timer
                if (_reconnectTimer == null || !_reconnectTimer.Enabled) return;

                // Invoke function
                _reconnectFunc();
            }
        }
    }
}
