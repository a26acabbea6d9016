/*
 * Disconnects clients whose last activity is older than their heartbeat interval times a
 * configured factor. A one-shot timer is re-armed only at the end of each scan, so scans never
 * overlap. Enable and Disable start and stop the timer as ClientManager's registry fills and
 * empties. While the interval or factor is zero or less, Enable, Disable and Terminate return at
 * once.
 */
using System;
using System.Linq;
using Syrator.Foundation.HostService;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Hosting
{
    internal class InactivityManager : IDisposable
    {
        private readonly object _lock = new object();
        private bool _enabled;
        private int _factor;
        private int _interval;
        private Timer _timer;
        private ILoggerFactory _loggerFactory;

        private bool Active => ((_interval > 0) && (_factor > 0));

        internal void Enable()
        {
            if (!Active) return;
            lock (_lock)
            {
                if (_timer == null)
                {
                    // A due time of _interval with an Infinite period gives a single tick;
                    // TimerCallback schedules the next one.
                    _timer = new Timer(TimerCallback, null, _interval, Timeout.Infinite);
                }
                else
                {
                    _timer.Change(_interval, Timeout.Infinite);
                }
                _enabled = true;
            }
        }

        internal void Disable()
        {
            if (!Active) return;
            lock (_lock)
            {
                // If Enable never ran there is no timer to change, so the flag is checked first.
                if (!_enabled) return;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _enabled = false;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        internal void Initialize(int interval, int factor, ILoggerFactory loggerFactory)
        {
            _interval = interval;
            _factor = factor;
            _loggerFactory = loggerFactory;
        }

        internal void Terminate()
        {
            if (!Active) return;
            lock (_lock)
            {
                if (_enabled)
                {
                    _enabled = false;
                }
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        /// <summary>
        /// Example: a heartbeat of 5000 ms with factor 3 disconnects a client idle for 15000 ms or
        /// more. Only Client instances are checked, against one timestamp taken at the start, and
        /// clients with no heartbeat interval are skipped. _enabled is read again on each step, so
        /// a Disable during the scan stops it.
        /// </summary>
        internal void TimerCallback(object state)
        {
            if (!_enabled) return;

            var now = DateTime.Now;

            var clients = ClientManager.Clients.OfType<Client>().ToList();
            var i = 0;
            while (_enabled && (i < clients.Count))
            {
                var client = clients[i++];
                var heartbeatInterval = client.HeartbeatInterval;
                if (heartbeatInterval <= 0) continue;
                if ((now - client.LastActivityTime).TotalMilliseconds >= (heartbeatInterval * _factor))
                {
                    ClientManager.Disconnect(client, ClientDisconnectReason.Stale,
                        _loggerFactory.CreateLogger(typeof(ClientManager)));
                }
            }
            // The timer is re-armed under the lock only if still enabled, so a Disable or
            // Terminate during the scan is not undone.
            lock (_lock)
            {
                if (!_enabled) return;
                _timer.Change(_interval, Timeout.Infinite);
            }
        }
    }
}
