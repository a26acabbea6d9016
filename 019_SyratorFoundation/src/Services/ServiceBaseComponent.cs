/*
 * Base for services hosted as components. IService.Initialize stores the channel from its
 * arguments before calling Initialize, which clears and rebuilds the proxy table starting with the
 * host service proxy; later CreateProxy calls share that channel. Incoming events are routed to
 * the proxy keyed by the source GUID. Each request runs inside a fresh ServiceCallContext
 * installed for the duration of ProcessRequest. RaiseEvent either queues events on the current
 * context or sends them straight to the channel.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Services
{

    public abstract partial class ServiceBaseComponent : Component, IService
    {

        private IChannel _channel;

        private HostServiceProxy _hostServiceProxy;

        protected HostServiceProxy HostService {
            get {
                return _hostServiceProxy;
            }
        }

        private readonly Dictionary<Guid, Proxy> _proxyLookup = new Dictionary<Guid, Proxy>();

        protected ServiceBaseComponent(Guid id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// This must run after the channel is stored, or the proxy gets a null channel.
        /// Dictionary.Add throws for a second proxy with the same ServiceId.
        /// </summary>
        protected T CreateProxy<T> () where T : Proxy, new()
        {
            var proxy = new T {
                Channel = _channel
            };
            _proxyLookup.Add(proxy.ServiceId, proxy);
            return proxy;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Clearing first means a repeated Initialize does not hit a duplicate key when the
            // host proxy is added again.
            _proxyLookup.Clear();
            _hostServiceProxy = CreateProxy<HostServiceProxy>();
        }

        protected void InvokeEvent(Guid sourceId, byte eventId, IReader eventData)
        {
            // The indexer throws KeyNotFoundException for a source GUID that has no proxy.
            _proxyLookup[sourceId].RaiseEvent(eventId, eventData);
        }

        protected void RaiseEvent(byte eventId, IEventData eventData)
        {
            RaiseEvent(eventId, Guid.Empty, eventData);
        }

        protected void RaiseEvent(byte eventId, Guid groupId, IEventData eventData)
        {
            var serviceCallContext = ServiceCallContext.Current;

            EventTarget target;
            // The caller is excluded only when a call context exists, that context asks for
            // exclusion, and a current message source is known. Otherwise the target is the group
            // alone.
            if (serviceCallContext != null && serviceCallContext.ExcludeCallerFromEvents && MessageSource.Current != null)
            {
                target = new EventTarget(groupId, MessageSource.Current.Id);
            }
            else
            {
                target = new EventTarget(groupId);
            }

            RaiseEvent(eventId, target, eventData);
        }

        protected void RaiseEvent(byte eventId, EventTarget target, IEventData eventData)
        {
            var serviceCallContext = ServiceCallContext.Current;

            // While the current context is queuing, the event waits for ReleaseEvents. Outside a
            // request, or with queuing off, it goes to the channel at once.
            if (serviceCallContext != null && serviceCallContext.QueuingEvents)
            {
                serviceCallContext.QueueEvent(eventId, target, eventData);
            }
            else 
            {
                _channel.RaiseEvent(eventId, target, eventData);
            }
        }

        protected override void Terminate()
        {
            base.Terminate();
        }

        /// <summary>
        /// Reads the request's arguments from requestData and returns its reply data (null for none).
        /// </summary>
        protected abstract object ProcessRequest(ushort requestId, IReader requestData);

        void IService.Initialize(IInitializeArgs args)
        {
            _channel = args.Channel;
            Initialize();
        }

        void IService.InvokeEvent(Guid sourceId, byte eventId, IReader eventData)
        {
            InvokeEvent(sourceId, eventId, eventData);
        }

        object IService.InvokeRequest(ushort reqestId, IReader requestData)
        {
            var previousContext = ServiceCallContext.Current;
            // The new context's release action is the channel's RaiseEvent, so released events
            // take the same path as direct ones. The new context starts with queuing off.
            ServiceCallContext.Current = new ServiceCallContext(_channel.RaiseEvent);
            try
            {
                return ProcessRequest(reqestId, requestData);
            }
            finally
            {
                // Restoring in finally leaves the thread's previous context in place even when
                // ProcessRequest throws or requests nest.
                ServiceCallContext.Current = previousContext;
            }
        }

        void IService.Terminate()
        {
            Terminate();
        }

    }

}
