/*
 * Delivers events to the connection's RaiseEventReceived on thread-pool threads, one at a time and
 * in arrival order. Invoke starts a work item when the manager is idle, or queues the event when a
 * delivery is already running; that work item then drains the queue until it is empty. The
 * manual-reset event is the shared busy flag: it is reset while a work item runs and set when the
 * queue empties. Disable stops new events from being accepted, blocks until the running delivery
 * finishes, then clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Connections
{
    internal class EventManager : IDisposable
    {
        #region Private Fields

        private readonly Connection _connection;
        private bool _enabled;
        private bool _isDisposed;
        private readonly ILogger<EventManager> _logger;

        #endregion |Private Fields

        #region Internal Properties

        internal bool Enabled
        {
            get { return _enabled; }
        }

        #endregion |Internal Properties

        #region Private Properties

        private readonly ManualResetEvent _inactiveEvent = new ManualResetEvent(true);
        private readonly object _lockObject = new object();
        private readonly Queue<Event> _queue = new Queue<Event>();

        #endregion | Private Properties

        #region Construction

        internal EventManager(Connection connection, ILogger<EventManager> logger)
        {
            _connection = connection;
            _logger = logger;
        }

        #endregion |Construction

        #region Methods

        internal void Disable()
        {
            lock (_lockObject)
            {
                if (_enabled)
                {
                    _enabled = false;
                }
            }

            // The wait must not happen on the delivery thread, for example from an EventReceived
            // handler this manager raised, because that thread is the one that sets the event.
            _inactiveEvent.WaitOne();
            _queue.Clear();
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
            }
        }

        internal void Enable()
        {
            lock (_lockObject)
            {
                _enabled = true;
            }
        }

        internal void Invoke(Event evt)
        {
            lock (_lockObject)
            {
                if (_enabled)
                {
                    // WaitOne(0) tests the event without blocking. If the event is unset, a work
                    // item is still delivering, so the event joins the queue that work item will
                    // drain.
                    if (!_inactiveEvent.WaitOne(0))
                    {
                        // Busy so queue event.
                        _queue.Enqueue(evt);
                    }
                    else
                    {
                        // Idle so trigger thread.
                        _inactiveEvent.Reset();
                        // The reset happens under the lock before the work item is queued, so a
                        // second Invoke arriving at once already sees the manager as busy.
                        ThreadPool.QueueUserWorkItem(InvokeCallback, evt);
                    }
                }
            }
        }

        private void InvokeCallback(object state)
        {
            var evt = (Event)state;
            _connection.RaiseEventReceived(evt);
            ProcessQueue();
        }

        /// <summary>
        /// Runs on the delivery thread after the first event and keeps delivering queued events
        /// until none remain.
        /// </summary>
        private void ProcessQueue()
        {
            Event evt;
            do
            {
                lock (_lockObject)
                {
                    // The count check and the Set share the lock with Invoke. So an event cannot
                    // be enqueued after the last check and then be left undelivered with the
                    // manager marked idle.
                    if (_queue.Count == 0)
                    {
                        _inactiveEvent.Set();
                        evt = null;
                    }
                    else
                    {
                        evt = _queue.Dequeue();
                    }
                }

                if (evt != null)
                {
                    _connection.RaiseEventReceived(evt);
                }
            }
            while (evt != null);
        }

        #endregion//Methods
    }
}
