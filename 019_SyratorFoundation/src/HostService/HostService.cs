/*
 * HostServiceProxy is the client-side proxy for the host service, identified by a fixed GUID. Each
 * call wraps its arguments in one of the request classes below, serializes it into RequestData and
 * sends it through the Proxy base under a numeric request ID: 0 BeginSession, 1 DisconnectClient,
 * 2 EndSession, 3 SubscribeAllEvents, 4 SetSessionGroupIds, 5 SubscribeEvent. The two events
 * register with the remote side only when the first handler is attached and unregister when the
 * last is removed. Incoming events are dispatched by ID in RaiseEvent. Each request class writes
 * its fields in a fixed order that its Read consumes in the same order.
 */
using Syrator.Foundation.Serialization;
using System;
using System.Collections.Generic;

namespace Syrator.Foundation.HostService
{

    public class HostServiceProxy : Proxy, IHostService
    {
        /// <summary>
        /// A subscription request for event 0 is issued only on the change from no handlers to one.
        /// The unsubscribe is issued only when removing a handler leaves none, so adding two
        /// handlers and removing one sends nothing.
        /// </summary>
        public event ClientConnectedDelegate ClientConnected
        {
            add
            {
                if (_clientConnected == null)
                {
                    SubscribeEvent(0, true);
                }
                _clientConnected += value;
            }
            remove
            {
                _clientConnected -= value;
                if (_clientConnected == null)
                {
                    SubscribeEvent(0, false);
                }
            }
        }

        /// <summary>
        /// Same add/remove pattern as ClientConnected, for event 1.
        /// </summary>
        public event ClientDisconnectedDelegate ClientDisconnected
        {
            add
            {
                if (_clientDisconnected == null)
                {
                    SubscribeEvent(1, true);
                }
                _clientDisconnected += value;
            }
            remove
            {
                _clientDisconnected -= value;
                if (_clientDisconnected == null)
                {
                    SubscribeEvent(1, false);
                }
            }
        }

        private ClientConnectedDelegate _clientConnected;

        private ClientDisconnectedDelegate _clientDisconnected;

        /// <summary>
        /// The fixed GUID is handed to the Proxy base as this service's identity.
        /// </summary>
        public HostServiceProxy()
            : base(new Guid("{8D334C2D-A9C1-45bf-BAAB-F2F864983CD1}"))
        {
        }

        /// <summary>
        /// Request 0; the reply is deserialized as a BeginSessionResult.
        /// </summary>
        public BeginSessionResult BeginSession(BeginSessionClientInfo clientInfo, int timeout = Defines.DefaultRequestTimeout)
        {
            var requestData = new Messages.RequestData(clientInfo);
            return InvokeRequest<BeginSessionResult>(0, requestData, timeout);
        }

        /// <summary>
        /// Request 1; no reply value is read.
        /// </summary>
        public void DisconnectClient(Guid clientId, ClientDisconnectReason reason, int timeout = Defines.DefaultRequestTimeout)
        {
            var requestData = new Messages.RequestData(new DisconnectClientRequest(clientId, reason));
            InvokeRequest(1, requestData, timeout);
        }

        /// <summary>
        /// Request 2 has no payload and uses its own default timeout of 1000 instead of
        /// Defines.DefaultRequestTimeout.
        /// </summary>
        public void EndSession(int timeout = 1000)
        {
            InvokeRequest(2, timeout);
        }

        /// <summary>
        /// Event 0 carries nothing that is read, so eventData is ignored. Event 1 reads a
        /// ClientInfo from the payload only when a handler exists. Any other event ID is ignored.
        /// </summary>
        public override void RaiseEvent(byte eventId, IReader eventData)
        {
            switch (eventId)
            {
                case 0:
                    _clientConnected?.Invoke();
                    break;
                case 1:
                    if (_clientDisconnected != null)
                    {
                        ClientInfo info = eventData.ReadObject<ClientInfo>();
                        _clientDisconnected.Invoke(info);
                    }
                    break;
            }
        }

        /// <summary>
        /// Request 4, although it is declared after request 3 below.
        /// </summary>
        public void SetSessionGroupIds(List<Guid> groupIds, int timeout = Defines.DefaultRequestTimeout)
        {
            var requestData = new Messages.RequestData(new SetSessionGroupIdsRequest(groupIds));
            InvokeRequest(4, requestData, timeout);
        }

        /// <summary>
        /// Request 3.
        /// </summary>
        public void SubscribeAllEvents(byte serviceInstanceId, bool subscribe, int timeout = Defines.DefaultRequestTimeout)
        {
            var requestData = new Messages.RequestData(new SubscribeAllEventsRequest(serviceInstanceId, subscribe));
            InvokeRequest(3, requestData, timeout);
        }

        /// <summary>
        /// Request 5. On the wire the instance ID comes before the event ID, matching
        /// SubscribeEventRequest.Write.
        /// </summary>
        public void SubscribeEvent(byte serviceInstanceId, byte eventId, bool subscribe, int timeout = Defines.DefaultRequestTimeout)
        {
            var requestData = new Messages.RequestData(new SubscribeEventRequest(serviceInstanceId, eventId, subscribe));
            InvokeRequest(5, requestData, timeout);
        }
    }

    /// <summary>
    /// Wire form: the client GUID, then the reason as Int32.
    /// </summary>
    public class DisconnectClientRequest : ISerialize
    {
        public Guid _clientId;
        public ClientDisconnectReason _reason;
        public DisconnectClientRequest()
        {
        }

        public DisconnectClientRequest(Guid clientId, ClientDisconnectReason reason)
        {
            _clientId = clientId;
            _reason = reason;
        }

        void ISerialize.Read(IReader reader)
        {
            _clientId = reader.ReadGuid();
            // The Int32 is cast straight to the enum, so any integer is accepted, including values
            // with no named member.
            _reason = (ClientDisconnectReason)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(_clientId);
            writer.WriteInt32((int)_reason);
        }
    }

    /// <summary>
    /// Wire form: an Int32 count followed by that many GUIDs.
    /// </summary>
    public class SetSessionGroupIdsRequest : ISerialize
    {
        public List<Guid> _groupIds;

        public SetSessionGroupIdsRequest()
        {
        }

        public SetSessionGroupIdsRequest(List<Guid> groupIds)
        {
            _groupIds = groupIds;
        }

        void ISerialize.Read(IReader reader)
        {
            int groupCount = reader.ReadInt32();
            // Same capacity guard as BeginSessionResult: a negative count or one larger than the
            // bytes left starts with capacity 0.
            int capacity = groupCount > 0 && groupCount <= reader.Available ? groupCount : 0;
            _groupIds = new List<Guid>(capacity);
            for (int i = 0; i < groupCount; i++)
            {
                var groupId = reader.ReadGuid();
                _groupIds.Add(groupId);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Write needs the list to be non-null; the parameterless constructor leaves it null
            // until Read runs.
            writer.WriteInt32(_groupIds.Count);
            foreach (var groupId in _groupIds)
            {
                writer.WriteGuid(groupId);
            }
        }
    }

    /// <summary>
    /// Wire form: the service instance byte, then the subscribe flag.
    /// </summary>
    public class SubscribeAllEventsRequest : ISerialize
    {
        public byte _serviceInstanceId;
        public bool _subscribe;

        public SubscribeAllEventsRequest()
        {
        }

        public SubscribeAllEventsRequest(byte serviceInstanceId, bool subscribe)
        {
            _serviceInstanceId = serviceInstanceId;
            _subscribe = subscribe;
        }

        void ISerialize.Read(IReader reader)
        {
            _serviceInstanceId = reader.ReadByte();
            _subscribe = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte(_serviceInstanceId);
            writer.WriteBoolean(_subscribe);
        }
    }

    /// <summary>
    /// Wire form: the instance byte, the event ID byte, then the subscribe flag. This differs from
    /// the order in which the fields are declared.
    /// </summary>
    public class SubscribeEventRequest : ISerialize
    {
        public byte _eventId;
        public byte _serviceInstanceId;
        public bool _subscribe;

        public SubscribeEventRequest()
        {
        }

        public SubscribeEventRequest(byte serviceInstanceId, byte eventId, bool subscribe)
        {
            _serviceInstanceId = serviceInstanceId;
            _eventId = eventId;
            _subscribe = subscribe;
        }

        void ISerialize.Read(IReader reader)
        {
            _serviceInstanceId = reader.ReadByte();
            _eventId = reader.ReadByte();
            _subscribe = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte(_serviceInstanceId);
            writer.WriteByte(_eventId);
            writer.WriteBoolean(_subscribe);
        }
    }
}
