/*
 * Sends heartbeat requests on a connection and disconnects it with HeartbeatTimeout when a reply
 * times out. The timer is one-shot and is rearmed after each successful reply instead of firing on
 * a fixed period, so heartbeats do not pile up. Initialize must run first because it sets the
 * interval and timeout; with an interval of zero or less no timer is created, and Enable and
 * Disable do nothing. Enable arms the timer, Reset pushes the next heartbeat back, Disable stops
 * it and waits out a running send, and Terminate disposes the timer. A manual-reset event is unset
 * while a timer callback is sending.
 */
using System;
using System.Threading;
using Syrator.Foundation.Extensions;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Connections
{
    internal class HeartbeatManager : IDisposable
    {
        #region Private Fields

        private readonly Connection _connection;
        private Thread _activeThread;
        private bool _enabled;
        private int _interval;
        private bool _isDisposed;
        private ILogger<HeartbeatManager> _logger;
        private int _timeout;
        private Timer _timer;

        #endregion | Private Fields
        
        #region Private Properties

        private readonly ManualResetEvent _inactiveEvent = new ManualResetEvent(true);
        private readonly object _lockObject = new object();
        /// <summary>
        /// Heartbeats are active only for a positive interval in milliseconds.
        /// </summary>
        private bool Active { get { return _interval > 0; } }

        #endregion | Private Properties

        #region Internal Properties

        internal bool Enabled
        {
            get { return _enabled; }
        }

        #endregion

        #region Construction

        internal HeartbeatManager(Connection connection, ILogger<HeartbeatManager> logger)
        {
            _connection = connection;
            _logger = logger;
        }

        #endregion

        #region Methods

        internal void Disable()
        {
            if (Active)
            {
                lock (_lockObject)
                {
                    if (_enabled)
                    {
                        // Calling Change with Infinite for both values stops the timer from firing
                        // again; a callback already queued still sees _enabled false and returns.
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _enabled = false;
                    }
                }

                // Waiting on the thread that runs Timer_Callback would never return, because that
                // thread is the one that sets the event.
                if (Thread.CurrentThread != _activeThread)
                {
                    _inactiveEvent.WaitOne();
                }
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            Dispose(true);

            GC.SuppressFinalize(this);

            _isDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inactiveEvent?.Dispose();
                DisposeTimer();
            }
        }
        
        /// <summary>
        /// Stops the timer first. DisposeCorrectly then returns at once and finishes the disposal
        /// on a background task after pending callbacks complete.
        /// </summary>
        private void DisposeTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.DisposeCorrectly();
            }
        }

        internal void Enable()
        {
            if (Active)
            {
                lock (_lockObject)
                {
                    _enabled = true;
                    // This arms the timer only when no heartbeat send is in progress.
                    ResetCore(true);
                }
            }
        }

        private void Heartbeat()
        {
            // Nothing is sent once the connection is terminating.
            if (_connection.Terminating)
            {
                return;
            }

            LogDiagnostic("Sending heartbeat");
            var request = new Heartbeat();
            try
            {
                _connection.BeginInvokeRequest(request, Heartbeat_Callback);
                // Asks the connection's reply manager to time this request out after _timeout ms;
                // the callback treats a RequestTimeoutException as a heartbeat timeout.
                _connection.ReplyManager.TimeoutReply(request, _timeout);
            }
            catch (TransportDisconnectedException)
            {
                // Connection is already disconnecting or disconnected.
            }
            catch (Exception ex)
            {
                // Errors are logged only while enabled, so failures after Disable are dropped
                // silently.
                if (_enabled)
                {
                    _logger.LogError(ex, "Unhandled exception heartbeating");
                }
            }
        }

        private void Heartbeat_Callback(IAsyncResult result)
        {
            LogDiagnostic("Heartbeat response received");

            try
            {
                _connection.EndInvokeRequest(result);
                LogDiagnostic("Heartbeat succeeded");
                // Skips the inactive check because the reply can arrive while Timer_Callback still
                // holds the event reset; with the check, the next heartbeat could never be
                // scheduled.
                ResetCore(false);
            }
            catch (TransportDisconnectedException)
            {
            }
            catch (RequestTimeoutException)
            {
                if (!_connection.Terminating)
                {
                    var status = _connection.Status;
                    // No second disconnect is started when the connection is already going down.
                    if (status != Status.Disconnected && status != Status.Disconnecting)
                    {
                        LogDiagnostic("Heartbeat disconnect due to timeout");
                        // Queued to the thread pool so that the disconnect does not run on the
                        // thread completing the request.
                        ThreadPool.QueueUserWorkItem(i => _connection.Disconnect(DisconnectReason.HeartbeatTimeout));
                    }
                }
            }
            catch (Exception ex)
            {
                if (!_connection.Terminating)
                {
                    _logger.LogError(ex, "Unhandled exception heartbeating");
                }
            }
        }

        internal void Initialize(int interval, int timeout, ILogger<HeartbeatManager> logger)
        {
            _interval = interval;
            _timeout = timeout;
            _logger = logger;

            // The timer is created unarmed; Enable or a successful reply sets its due time.
            if (_interval > 0)
            {
                _timer = new Timer(Timer_Callback);
            }
        }

        private void LogDiagnostic(string message)
        {
            _logger.LogDebug("Connection:  " + message);
        }

        internal void Reset()
        {
            lock (_lockObject)
            {
                ResetCore(true);
            }
        }

        /// <summary>
        /// With checkInactive set, the timer is rearmed only when Timer_Callback is not sending.
        /// Without it, the timer is rearmed regardless. Monitor locks are reentrant, so callers
        /// that already hold _lockObject can enter here.
        /// </summary>
        private void ResetCore(bool checkInactive)
        {
            lock (_lockObject)
            {
                if (_enabled)
                {
                    if (!checkInactive || _inactiveEvent.WaitOne(0))
                    {
                        // One-shot: the timer is due in _interval ms with no period, so each
                        // heartbeat needs a later rearm.
                        _timer.Change(_interval, Timeout.Infinite);
                    }
                }
            }
        }

        internal void Terminate()
        {
            lock (_lockObject)
            {
                // The timer is disposed under the same lock that guards rearming and the enabled
                // check.
                DisposeTimer();
            }
        }

        private void Timer_Callback(object state)
        {
            lock (_lockObject)
            {
                // A callback that fires after Disable does nothing.
                if (!_enabled)
                {
                    return;
                }

                // Records the sending thread so Disable can tell when it is being called from
                // here.
                _activeThread = Thread.CurrentThread;
                _inactiveEvent.Reset();
            }

            try
            {
                Heartbeat();
            }
            finally
            {
                // The event is set in finally, so Disable is released even when Heartbeat throws.
                lock (_lockObject)
                {
                    _activeThread = null;
                    _inactiveEvent.Set();
                }
            }
        }

        #endregion
    }
}
