/*
 * A per-request context stored per thread, which controls how events raised during a request are
 * delivered. Queuing stays off until EnableEventQueuing, which also creates the queue; QueueEvent
 * and ReleaseEvents need that call to have happened first. ReleaseEvents drains the queue in
 * first-in, first-out order through the action given at construction. Queuing stays enabled after
 * a release.
 */
using Syrator.Foundation.Messages;
using System;
using System.Collections.Generic;

namespace Syrator.Foundation.Services
{

    public class ServiceCallContext
    {

        /// <summary>
        /// With ThreadStatic each thread sees its own value, starting at null.
        /// </summary>
        [ThreadStatic]
        private static ServiceCallContext _current;

        private readonly Action<byte, EventTarget, IEventData> _eventInvokeAction;

        private bool _queuingEvents = false;

        private Queue<QueuedEvent> _queuedEvents;

        public static ServiceCallContext Current {
            get {
                return _current;
            }
            set {
                _current = value;
            }
        }

        public bool ExcludeCallerFromEvents { get; set; }

        internal bool QueuingEvents {
            get {
                return _queuingEvents;
            }
        }

        public ServiceCallContext(Action<byte, EventTarget, IEventData> eventInvokeAction)
        {
            _eventInvokeAction = eventInvokeAction;
        }

        internal void EnableEventQueuing()
        {
            _queuingEvents = true;
            // Calling this again replaces the queue and drops any events not yet released.
            _queuedEvents = new Queue<QueuedEvent>();
        }

        internal void QueueEvent(byte eventId, EventTarget target, IEventData eventData)
        {
            var e = new QueuedEvent(eventId, target, eventData);
            _queuedEvents.Enqueue(e);
        }

        internal void ReleaseEvents()
        {
            // Draining until empty also picks up events enqueued while earlier ones are being
            // invoked.
            while (_queuedEvents.Count > 0)
            {
                var queuedEvent = _queuedEvents.Dequeue();
                _eventInvokeAction(queuedEvent.Id, queuedEvent.Target, queuedEvent.Data);
            }
        }

    }
}
