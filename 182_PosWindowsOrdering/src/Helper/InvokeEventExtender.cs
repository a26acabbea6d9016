/*
 * Holds two one-shot registries that are checked for each event: custom order list updates paired
 * with predicates, and predicates for events to ignore. A lookup scans entries in the order they
 * were added, removes the first one whose predicate accepts the event and reports it. Each
 * registration is therefore used at most once, and an unmatched one stays until some event matches
 * it. Each list has its own lock, and the predicates run while that lock is held.
 */
using System;
using System.Collections.Generic;
using Pos.State.Events;
using Pos.Utilities;

namespace Pos.Windows.Ordering.Helper
{
    public class InvokeEventExtender
    {
        private readonly List<CustomOrderListUpdateEvent> _customOrderListUpdateEvents = new List<CustomOrderListUpdateEvent>();
        private readonly object _customOrderListUpdateLock = new object();
        private readonly List<Predicate<EventBase>> _ignoredEvents = new List<Predicate<EventBase>>();
        private readonly object _ignoredEventsLock = new object();

        internal InvokeEventExtender()
        {
        }

        /// <summary>
        /// Both arguments must be non-null; the pair is appended after any earlier registrations.
        /// </summary>
        public void AddCustomOrderListUpdate(Predicate<EventBase> eventPredicate, Action<UIOrderList> updateAction)
        {
            Pos.Utilities.Guard.ArgumentNotNull(eventPredicate, nameof(eventPredicate));
            Pos.Utilities.Guard.ArgumentNotNull(updateAction, nameof(updateAction));

            lock (_customOrderListUpdateLock)
            {
                _customOrderListUpdateEvents.Add(new CustomOrderListUpdateEvent(eventPredicate, updateAction));
            }
        }

        public Action<UIOrderList> GetCustomOrderListUpdate(EventBase @event)
        {
            Guard.ArgumentNotNull(@event, nameof(@event));

            lock (_customOrderListUpdateLock)
            {
                if (_customOrderListUpdateEvents.Count == 0) return null;

                for (int i = 0; i < _customOrderListUpdateEvents.Count; i++)
                {
                    // Earlier registrations win when several predicates accept the same event.
                    if (_customOrderListUpdateEvents[i].EventPredicate.Invoke(@event))
                    {
                        var updateAction = _customOrderListUpdateEvents[i].UpdateAction;
                        // Removed before returning so the same update action is not handed out for
                        // a later event.
                        _customOrderListUpdateEvents.RemoveAt(i);
                        return updateAction;
                    }
                }
            }

            // Null means no registration matched, and the list is left unchanged.
            return null;
        }

        /// <summary>
        /// Ignore the event when OrderEventsHandler pass to OrderListWindowViewModel.InvokeEvent.
        /// If the predicate matched, the event will be ignored exactly once.
        /// </summary>
        /// <param name="eventPredicate"></param>
        public void IgnoreEvent(Predicate<EventBase> eventPredicate)
        {
            Pos.Utilities.Guard.ArgumentNotNull(eventPredicate, nameof(eventPredicate));

            lock (_ignoredEventsLock)
            {
                _ignoredEvents.Add(eventPredicate);
            }
        }

        public bool ShouldIgnoreEvent(EventBase @event)
        {
            Guard.ArgumentNotNull(@event, nameof(@event));

            lock (_ignoredEventsLock)
            {
                if (_ignoredEvents.Count == 0) return false;

                for (int i = 0; i < _ignoredEvents.Count; i++)
                {
                    // Only the first matching predicate is consumed, so a second identical
                    // registration still ignores the next matching event.
                    if (_ignoredEvents[i].Invoke(@event))
                    {
                        _ignoredEvents.RemoveAt(i);
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Pairs a predicate with the update action to return when that predicate matches.
        /// </summary>
        private class CustomOrderListUpdateEvent
        {
            public Predicate<EventBase> EventPredicate { get; }
            public Action<UIOrderList> UpdateAction { get; }
            public CustomOrderListUpdateEvent(Predicate<EventBase> eventPredicate, Action<UIOrderList> updateAction)
            {
                EventPredicate = eventPredicate;
                UpdateAction = updateAction;
            }
        }
    }
}
