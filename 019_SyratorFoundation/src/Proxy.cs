namespace Syrator.Foundation
{
    using System;
    using System.Collections.Generic;
    using Syrator.Foundation.Messages;

    /// <summary>
    ///     Provides the base client proxy object for an <see cref="IMessageSource" />.
    /// </summary>
    public abstract class Proxy
    {
        /// <summary>
        /// Records the wanted subscriptions so that ProcessEventSubscriptions can replay them when
        /// queueing is on. Subscribing to all events overrides the per-event set.
        /// </summary>
        private readonly HashSet<byte> _subscribedEvents = new HashSet<byte>();
        private IChannel _channel;
        private bool _subscribedAllEvents;

        /// <summary>
        ///     Gets or sets the <see cref="IChannel" /> implementation for the proxy object.
        /// </summary>
        /// <value>
        ///     The channel implementation.
        /// </value>
        public IChannel Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether queue event subscriptions.
        /// </summary>
        /// <remarks>
        ///     Client Foundations subscribe to events when remote proxy instances are created.  When this value is set to
        ///     <c>true</c>, event subscriptions are queued until <see cref="ProcessEventSubscriptions" /> is called.
        /// </remarks>
        /// <value>
        ///     <c>true</c> if the event subscriptions should be queued; otherwise, <c>false</c>.
        /// </value>
        public bool QueueEventSubscriptions { get; set; }

        /// <summary>
        ///     Gets the identifier of the service implemented by the proxy object.
        /// </summary>
        /// <value>
        ///     The identifier of the service implemented by the proxy object.
        /// </value>
        public Guid ServiceId { get; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Proxy" /> class.
        /// </summary>
        /// <param name="serviceId">The identifier of the service being implemented by the derived proxy object.</param>
        protected internal Proxy(Guid serviceId)
        {
            ServiceId = serviceId;
        }

        /// <summary>
        ///     Generically invokes a <see cref="Request" />.
        /// </summary>
        /// <param name="requestId">The identifier of the request.</param>
        /// <param name="timeout">
        ///     Timeout in msecs for publishing channels to wait for reply messages; zero indicates no timeout
        ///     expected.
        /// </param>
        protected internal void InvokeRequest(ushort requestId, int timeout)
        {
            InvokeRequest(requestId, null, timeout);
        }

        /// <summary>
        ///     Generically invokes a <see cref="Request" />.
        /// </summary>
        /// <param name="requestId">The identifier of the request.</param>
        /// <param name="timeout">
        ///     Timeout in msecs for publishing channels to wait for reply messages; zero indicates no timeout
        ///     expected.
        /// </param>
        /// <typeparam name="T">The type of serializable reply data.</typeparam>
        /// <returns>The deserialized object returned by the invoked method, or null if the method has no return type.</returns>
        protected internal T InvokeRequest<T>(ushort requestId, int timeout) where T : ISerialize, new()
        {
            return InvokeRequest<T>(requestId, null, timeout);
        }

        /// <summary>
        ///     Generically invokes a <see cref="Request" />.
        /// </summary>
        /// <param name="requestId">The identifier of the request.</param>
        /// <param name="requestData">The request data.</param>
        /// <param name="timeout">
        ///     Timeout in msecs for publishing channels to wait for reply messages; zero indicates no timeout
        ///     expected.
        /// </param>
        protected internal void InvokeRequest(ushort requestId, IRequestData requestData, int timeout)
        {
            _channel.InvokeRequest(ServiceId, requestId, requestData, timeout);
        }

        /// <summary>
        ///     Generically invokes a <see cref="Request" />.
        /// </summary>
        /// <param name="requestId">The identifier of the request.</param>
        /// <param name="requestData">The request data.</param>
        /// <param name="timeout">
        ///     Timeout in msecs for publishing channels to wait for reply messages; zero indicates no timeout
        ///     expected.
        /// </param>
        /// <typeparam name="T">The type of serializable reply data.</typeparam>
        /// <returns>The deserialized object returned by the invoked method, or null if the method has no return type.</returns>
        protected internal T InvokeRequest<T>(ushort requestId, IRequestData requestData, int timeout) where T : ISerialize, new()
        {
            return _channel.InvokeRequest<T>(ServiceId, requestId, requestData, timeout);
        }

        /// <summary>
        ///     Processes all queued event subscriptions.
        /// </summary>
        public void ProcessEventSubscriptions()
        {
            // Replays only subscriptions. Unsubscribes were always sent right away.
            if (_subscribedAllEvents)
            {
                _channel.SubscribeAllEvents(ServiceId, true);
            }
            else
            {
                foreach (var eventId in _subscribedEvents)
                {
                    _channel.SubscribeEvent(ServiceId, eventId, true);
                }
            }
        }

        /// <summary>
        ///     Generically raises an <see cref="Event" />.
        /// </summary>
        /// <param name="eventId">The identifier of the event.</param>
        /// <param name="eventData">The serialized data of the event.</param>
        public virtual void RaiseEvent(byte eventId, IReader eventData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Provides proxy implementation to subscribe to all events defined in the service's contract.
        /// </summary>
        /// <param name="subscribe">
        ///     if set to <c>true</c> call to start subscribing to events; otherwise, stop subscribing to
        ///     events.
        /// </param>
        public void SubscribeAllEvents(bool subscribe)
        {
            // Unsubscribes are sent immediately even while queueing. Subscribes are deferred when
            // queueing is on.
            if (!subscribe || !QueueEventSubscriptions)
            {
                _channel.SubscribeAllEvents(ServiceId, subscribe);
            }
            _subscribedAllEvents = subscribe;
        }

        /// <summary>
        ///     Provides proxy implementation to subscribe to single event of the service's contract.
        /// </summary>
        /// <param name="eventId">
        ///     The identifier of the event.
        /// </param>
        /// <param name="subscribe">
        ///     if set to <c>true</c> call to start subscribing to events; otherwise, stop subscribing to events.
        /// </param>
        protected internal void SubscribeEvent(byte eventId, bool subscribe)
        {
            // Does nothing while subscribed to all events, and when the requested state equals the
            // recorded one, so a duplicate subscribe or unsubscribe sends nothing.
            if (_subscribedAllEvents || subscribe == _subscribedEvents.Contains(eventId))
            {
                return;
            }
            if (!subscribe || !QueueEventSubscriptions)
            {
                _channel.SubscribeEvent(ServiceId, eventId, subscribe);
            }
            if (subscribe)
            {
                _subscribedEvents.Add(eventId);
            }
            else
            {
                _subscribedEvents.Remove(eventId);
            }
        }
    }
}
