/*
 * Maps each subscriber to the event ids it wants from one service, where a null set means every
 * event. A reader-writer lock lets many GetSubscribers calls run at once, while Add and Remove get
 * exclusive access. GetSubscribers filters subscribers first by the event's target (group ids and
 * included or excluded session ids) and then by event id. It returns a new list that callers can
 * use after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Syrator.Collections.Generic;
using Syrator.Foundation.Constants;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Hosting
{
    class Subscriptions
    {
        #region Private Fields

        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();
        private readonly IDictionary<IMessageSource, HashSet<byte>> _innerCache = new Dictionary<IMessageSource, HashSet<byte>>();

        #endregion |Private Fields

        #region Methods

        internal void Add(IMessageSource subscriber, HashSet<byte> eventIds)
        {
            _cacheLock.EnterWriteLock();
            try
            {
                // An existing all-events subscription (null) stays all-events. A null argument
                // widens a specific set to all events; otherwise the ids are merged. Example:
                // {1,2} plus {3} gives {1,2,3}, and {1,2} plus null gives null.
                if (_innerCache.TryGetValue(subscriber, out HashSet<byte> innerCache))
                {
                    if (eventIds == null)
                    {
                        _innerCache[subscriber] = null;
                    }
                    else if (innerCache != null)
                    {
                        innerCache.AddRange(eventIds);
                    }
                }
                else
                {
                    // A new subscriber keeps the given set object itself, so later merges change
                    // that set.
                    _innerCache.Add(subscriber, eventIds);
                }
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        internal List<IMessageSource> GetSubscribers(Event evt)
        {
            var subscribers = new List<IMessageSource>();

            _cacheLock.EnterReadLock();
            try
            {
                foreach (var entry in _innerCache)
                {
                    // Check target (if any).
                    if (evt.Target != null)
                    {
                        HashSet<Guid> groupIds = entry.Key.GroupIds;

                        // Skipped when: the target names a group the subscriber is not in, unless
                        // its ids are empty or only Guid.Empty; its session id is excluded; an
                        // include list exists without its id; or the target wants ungrouped
                        // subscribers and it has a real group. Example: target group G, subscriber
                        // {Guid.Empty} is kept, {H} is skipped.
                        if ((evt.Target.GroupId != Guid.Empty && !groupIds.Contains(evt.Target.GroupId) && (groupIds.Count > 1 || (groupIds.Count == 1 && groupIds.Single() != Guid.Empty))) ||
                           (evt.Target.ExcludeSessionIds != null && evt.Target.ExcludeSessionIds.Contains(entry.Key.Id)) ||
                           (evt.Target.IncludeSessionIds != null && !evt.Target.IncludeSessionIds.Contains(entry.Key.Id)) ||
                           (evt.Target.NoGroupIdOnly && (groupIds.Count > 1 || (groupIds.Count == 1 && groupIds.Single() != Guid.Empty))))
                        {
                            continue;
                        }
                    }

                    // Check event ID.
                    if (entry.Value == null || entry.Value.Contains(evt.EventId))
                    {
                        // Reached for an all-events subscriber or one whose set holds this event
                        // id.
                        subscribers.Add(entry.Key);
                    }
                }
            }
            finally
            {
                _cacheLock.ExitReadLock();
            }

            return subscribers;
        }

        internal void Remove(IMessageSource subscriber, HashSet<byte> eventIds = null)
        {
            _cacheLock.EnterWriteLock();
            try
            {
                // A null set removes the subscriber outright, whatever it had subscribed to.
                if (eventIds == null)
                {
                    _innerCache.Remove(subscriber);
                }
                else
                {
                    _innerCache.TryGetValue(subscriber, out HashSet<byte> innerCache);

                    // Removing specific ids from an all-events subscriber (null set) does nothing,
                    // so it stays subscribed to everything. Example: {1,2} minus {2} leaves {1}.
                    if (innerCache != null)
                    {
                        foreach (var eventId in eventIds)
                        {
                            innerCache.Remove(eventId);
                        }

                        // An emptied set removes the subscriber, because an empty set would match
                        // no events while a null set would match all of them.
                        if (innerCache.Count == 0)
                        {
                            _innerCache.Remove(subscriber);
                        }
                    }
                }
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        #endregion
    }
}
