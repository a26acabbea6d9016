/*
 * Keeps, for the whole process, which message sources subscribe to events from each Service, and
 * delivers raised events to them. A static dictionary holds a Subscriptions object per service,
 * and its lock guards only the lookup; each Subscriptions object does its own locking for adding,
 * removing and matching. Raise builds an Event and hands it to a thread-pool work item, which
 * gathers the matching subscribers, routes the event to each through MessageRouter, then releases
 * the event data. Passing no event id subscribes or unsubscribes a source for every event of a
 * service.
 */
using System.Collections.Generic;
using System.Threading;
using Syrator.Foundation.Constants;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Hosting
{
    static class SubscriptionManager
    {
        #region Private Fields

        private static readonly Dictionary<Service, Subscriptions> _subscriptions = new Dictionary<Service, Subscriptions>();
        private static readonly object _subscriptionLock = new object();

        #endregion |Private Fields

        #region Methods

        internal static void Add(Service service, IMessageSource subscriber)
        {
            // A null set means every event id of the service.
            Add(service, subscriber, null);
        }

        internal static void Add(Service service, IMessageSource subscriber, byte eventId)
        {
            Add(service, subscriber, new HashSet<byte>() { eventId });
        }

        private static void Add(Service service, IMessageSource subscriber, HashSet<byte> eventIds)
        {
            Subscriptions subscriptions;
            // Only finding or creating the per-service entry happens under the global lock; the
            // add itself runs after the lock is released.
            lock (_subscriptionLock)
            {
                if (!_subscriptions.TryGetValue(service, out subscriptions))
                {
                    subscriptions = new Subscriptions();
                    _subscriptions.Add(service, subscriptions);
                }
            }

            subscriptions.Add(subscriber, eventIds);
        }

        internal static void Raise(Service source, byte eventId, EventTarget target, IEventData eventData)
        {
            var evt = new Event(target, source.InstanceId, eventId, eventData) { Source = source };
            // Delivery happens on the thread pool, so Raise returns before any subscriber receives
            // the event.
            ThreadPool.QueueUserWorkItem(RaiseThread, evt);
        }

        private static void RaiseThread(object state)
        {
            var evt = (Event)state;

            Subscriptions subscriptions;
            lock (_subscriptionLock)
            {
                var service = (Service)evt.Source;
                _subscriptions.TryGetValue(service, out subscriptions);
            }

            if (subscriptions != null)
            {
                foreach (var subscriber in subscriptions.GetSubscribers(evt))
                {
                    // The same Event object is routed to each subscriber in turn, with Destination
                    // overwritten each time.
                    evt.Destination = subscriber;
                    MessageRouter.RouteEvent(evt);
                }
            }

            // Event data is released once, after all subscribers have been routed to, and also
            // when the service has no subscribers.
            if (evt.EventData != null)
            {
                evt.EventData.Release();
            }
        }

        internal static void Remove(Service service, IMessageSource subscriber)
        {
            // A null set drops the subscriber entirely, whatever ids it held.
            Remove(service, subscriber, null);
        }

        internal static void Remove(Service service, IMessageSource subscriber, byte eventId)
        {
            Remove(service, subscriber, new HashSet<byte>() { eventId });
        }

        private static void Remove(Service service, IMessageSource subscriber, HashSet<byte> eventIds)
        {
            Subscriptions subscriptions;
            lock (_subscriptionLock)
            {
                _subscriptions.TryGetValue(service, out subscriptions);
            }

            // A service with no entry is ignored.
            subscriptions?.Remove(subscriber, eventIds);
        }

        internal static void Remove(IMessageSource subscriber)
        {
            Dictionary<Service, Subscriptions> dictionary;
            lock (_subscriptionLock)
            {
                // The dictionary is copied under the lock and the subscriber is removed from each
                // service outside it, so the global lock is not held while each Subscriptions
                // takes its own write lock.
                dictionary = new Dictionary<Service, Subscriptions>(_subscriptions);
            }

            foreach (var entry in dictionary)
            {
                entry.Value.Remove(subscriber, null);
            }
        }

        #endregion |Methods
    }
}
