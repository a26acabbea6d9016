/*
 * Wraps one IConnection, either a network Connection or a VirtualConnection, and exposes it as an
 * IChannel that service proxies use to send requests and manage event subscriptions by service
 * Guid. When the transport reports Connected, a session is begun through the host service proxy,
 * which returns a map from service ids to one-byte instance ids; the connection is then secured if
 * the server asks for it, receiving and heartbeats start, and Connected is raised. Outgoing calls
 * turn service Guids into instance bytes through that map, and incoming events are turned back and
 * dispatched to the matching proxy. Initialize must run first, since it creates the proxies,
 * including the host proxy the session depends on.
 */
using System;
using System.Collections.Generic;
using Syrator.Collections.Generic;
using Syrator.Foundation.Connections;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Clients
{
    public class ClientConnection : IChannel
    {
        private readonly object _lockObject = new object();
        /// <summary>
        /// Proxies keyed by their ServiceId; filled by CreateProxy and read when an event arrives.
        /// </summary>
        private readonly Dictionary<Guid, Proxy> _proxyLookup = new Dictionary<Guid, Proxy>();
        /// <summary>
        /// Reverse of _serviceInstanceLookup, from instance byte to service id, rebuilt on each
        /// session start.
        /// </summary>
        private readonly Dictionary<byte, Guid> _serviceLookup = new Dictionary<byte, Guid>();
        private IConnection _connection;
        /// <summary>
        /// Sent to the server when a session begins; zero for a virtual connection.
        /// </summary>
        private int _heartbeatInterval;
        private HostServiceProxy _hostServiceProxy;
        private bool _isConnected;
        private bool _isDisposed;
        private bool _secured;
        private SecurityMode _securityMode;
        /// <summary>
        /// Service id to instance byte as returned by the server plus the host service entry; null
        /// until the first session begins.
        /// </summary>
        private Dictionary<Guid, byte> _serviceInstanceLookup;
        /// <summary>
        /// Set once BeginSession succeeds; decides whether Disconnecting sends EndSession.
        /// </summary>
        private bool _sessionStarted;
        /// <summary>
        /// True only while Terminate runs, which suppresses the connection-lost log and hook.
        /// </summary>
        private bool _terminating;
        private ILoggerFactory _loggerFactory;

        internal bool AllowReconnect { get => _connection.AllowReconnect; set => _connection.AllowReconnect = value; }
        public Guid ClientInstanceId { get; }
        public Guid GroupId { get; }
        internal HostServiceProxy HostService => _hostServiceProxy;
        /// <summary>
        /// Needs both a completed connect sequence and an available underlying connection.
        /// </summary>
        public bool IsConnected => _isConnected && _connection.Available;
        protected ILogger Logger { get; }
        protected bool Terminating => _terminating;

        public event EventHandler Connected;
        public event EventHandler Connecting;
        public event EventHandler Disconnected;
        public event EventHandler Disconnecting;

        public ClientConnection(ILoggerFactory loggerFactory, ConnectionSettings connectionSettings, bool isVirtual, Guid groupId, Guid clientInstanceId)
        {
            _loggerFactory = loggerFactory;
            Logger = loggerFactory.CreateLogger(GetType());
            GroupId = groupId;
            ClientInstanceId = clientInstanceId;

            // A virtual connection is built from the logger factory alone and ignores the
            // connection settings.
            _connection = isVirtual ? new VirtualConnection(loggerFactory) : new Connection(connectionSettings, loggerFactory);
             
            _heartbeatInterval = isVirtual ? 0 : connectionSettings.HeartbeatInterval;
            CreateConnectionSubscriptions();
        }

        private bool BeginSession(Guid clientId)
        {
            // Carries the group id, heartbeat interval and client id to the server.
            var beginSessionClientInfo = new BeginSessionClientInfo(2, GroupId, _heartbeatInterval, clientId);

            BeginSessionResult beginSessionResult;
            try
            {
                // Sent before any service map exists; GetServiceInstanceId resolves only the host
                // service at that point, which is what lets this request go out.
                beginSessionResult = HostService.BeginSession(beginSessionClientInfo, Defines.DefaultRequestTimeout);
            }
            catch (RequestTimeoutException)
            {
                // A timed-out start drops the connection with RequestTimeout and calls the
                // overridable hook; a CommunicationException returns false without disconnecting,
                // and any other exception is logged and ends the connection as a protocol failure.
                _connection.Disconnect(DisconnectReason.RequestTimeout);
                OnConnectionSessionRequestTimeout();
                return false;
            }
            catch (CommunicationException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unhandled exception beginning session");
                _connection.Disconnect(DisconnectReason.ProtocolFailure);
                return false;
            }

            // Set before the maps are stored, so a later Disconnecting sends EndSession even if
            // the rest of the connect sequence fails.
            _sessionStarted = true;

            lock (_lockObject)
            {
                // The server's dictionary is kept and extended in place.
                _serviceInstanceLookup = beginSessionResult.ServiceInstanceLookup;
                _securityMode = beginSessionResult.SecurityMode;
                _serviceLookup.Clear();

                // add host service
                _serviceInstanceLookup.Add(Defines.HostServiceId, Defines.HostServiceInstanceId);

                // Dictionary.Add throws on a duplicate key, so the server's map must not already
                // hold the host service id and no two services may share an instance byte.
                // Example: server entries A to 5 and B to 7 plus the host entry give reverse
                // entries 5 to A, 7 to B and the host byte to the host id.
                _serviceInstanceLookup.ForEach(i =>
                {
                    _serviceLookup.Add(i.Value, i.Key);
                });
            }

            return true;
        }

        public void Connect()
        {
            _connection.Connect();
        }

        private void Connection_Connected(object sender, ConnectEventArgs e)
        {
            // Each step needs the previous one: the session supplies the security mode, securing
            // comes before receiving starts, and heartbeats begin only once receiving succeeds.
            // BeginSession handles its own disconnects, so its failure just returns.
            if (!BeginSession(ClientInstanceId))
            {
                return;
            }

            if (_securityMode != SecurityMode.None)
            {
                if (!SecureConnection())
                {
                    _connection.Disconnect(DisconnectReason.ConnectionFailure);
                    return;
                }
            }

            if (!_connection.Receive())
            {
                _connection.Disconnect(DisconnectReason.ConnectionFailure);
                return;
            }

            _connection.EnableHeartbeat();

            // Set before OnConnected so IsConnected already reads true inside Connected handlers,
            // provided the connection is available.
            _isConnected = true;

            // do not raise Connected until OnConnected completes
            if (OnConnected())
            {
                // Logged only when OnConnected reports success; the base version raises Connected
                // and always returns true.
                Logger.LogInformation("Connection to server {Address} established", e.Address);
            }
        }

        private void Connection_Connecting(object sender, EventArgs e)
        {
            OnConnecting();
        }

        private void Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            // OnDisconnected runs only for a connection that finished the connect sequence, and
            // while _isConnected still reads true.
            if (_isConnected)
            {
                OnDisconnected();
                _isConnected = false;
            }

            // do not report connection lost if shutting down
            if (!_terminating)
            {
                Logger.LogInformation("Connection to server {Address} lost due to " + GetDisconnectReasonText(e.Reason) + ".", e.Address);

                // only perform full connection shutdown on a connection loss, other events
                //  should only be reacted on as a one time event.
                if (e.Reason.Equals(DisconnectReason.ConnectionLost))
                {
                    // Other reasons, such as heartbeat timeout or switch server, are only logged
                    // here.
                    OnConnectionSessionDisconnect();
                }
            }
        }

        private void Connection_Disconnecting(object sender, EventArgs e)
        {
            // Disconnecting handlers run before EndSession, and EndSession runs whenever a session
            // was begun, even if the connect sequence never completed.
            if (_isConnected)
            {
                OnDisconnecting();
            }

            if (_sessionStarted)
            {
                EndSession();
            }
        }

        private void Connection_EventReceived(object sender, EventReceivedEventArgs e)
        {
            try
            {
                Guid serviceId;
                // SourceId is the one-byte instance id; events from instances missing in the map
                // are dropped without a log entry.
                lock (_lockObject)
                {
                    if (!_serviceLookup.TryGetValue(e.SourceId, out serviceId))
                    {
                        return;
                    }
                }

                // Runs outside the lock; a missing proxy or a failing handler throws here and is
                // caught and logged below.
                InvokeEvent(serviceId, e.EventId, e.DataReader);
            }
            catch (Exception ex)
            {
                var message = $"Unhandled exception invoking event '{e.EventId}'";
                Logger.LogError(ex, message);
            }
        }

        private void Connection_ReconnectFailed(object sender, EventArgs e)
        {
            OnReconnectFailed();
        }

        private void CreateConnectionSubscriptions()
        {
            // The field is null after Dispose, and then there is nothing to subscribe to.
            if (_connection == null)
            {
                return;
            }

            _connection.Connected += Connection_Connected;
            _connection.Connecting += Connection_Connecting;
            _connection.Disconnecting += Connection_Disconnecting;
            _connection.Disconnected += Connection_Disconnected;
            _connection.EventReceived += Connection_EventReceived;
            _connection.ReconnectFailed += Connection_ReconnectFailed;
        }

        protected virtual void CreateProxies()
        {
            // An override that skips this base call leaves HostService null, and BeginSession,
            // EndSession and the subscribe methods all go through it.
            _hostServiceProxy = CreateProxy<HostServiceProxy>();
        }

        public T CreateProxy<T>() where T : Proxy, new()
        {
            var proxy = new T
            {
                Channel = this
            };

            // Dictionary.Add throws on a duplicate ServiceId, so each service gets one proxy per
            // Initialize; Initialize clears the lookup first.
            _proxyLookup.Add(proxy.ServiceId, proxy);

            return proxy;
        }

        public void Disconnect(DisconnectReason reason)
        {
            _connection.Disconnect(reason);
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            // Cleanup runs once; the flag is set only after it finishes.
            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _connection != null)
            {
                // The Shutdown disconnect is issued while the handlers are still attached; they
                // are removed before the connection is disposed and released.
                Disconnect(DisconnectReason.Shutdown);

                RemoveConnectionSubscriptions();

                _connection.Dispose();
                _connection = null;
            }
        }

        private void EndSession()
        {
            // When security is required but was never established, the EndSession request is
            // skipped; the local flags are reset either way, and a CommunicationException is
            // ignored without logging.
            if (_securityMode == SecurityMode.None || _secured)
            {
                try
                {
                    HostService.EndSession(1000);
                }
                catch (CommunicationException)
                {
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Unhandled exception ending session");
                }
            }

            _sessionStarted = false;
            _secured = false;
        }

        private static string GetDisconnectReasonText(DisconnectReason reason)
        {
            // Known reasons get readable text for the log line; any other value falls back to its
            // enum name.
            switch (reason)
            {
                case DisconnectReason.ConnectionFailure:
                    return "connection failure";
                case DisconnectReason.ConnectionLost:
                    return "connection lost";
                case DisconnectReason.HeartbeatTimeout:
                    return "heartbeat timeout";
                case DisconnectReason.ProtocolFailure:
                    return "protocol failure";
                case DisconnectReason.RequestTimeout:
                    return "request timeout";
                case DisconnectReason.Shutdown:
                    return "shutdown";
                case DisconnectReason.SwitchServer:
                    return "switch server";
                case DisconnectReason.TooManyRequests:
                    return "too many requests";
                default:
                    return reason.ToString();
            }
        }

        private byte GetServiceInstanceId(Guid serviceId)
        {
            byte serviceInstanceId;

            lock (_lockObject)
            {
                // Before the first session only the host service resolves, which lets BeginSession
                // be sent; any other service throws TransportDisconnectedException.
                if (_serviceInstanceLookup == null)
                {
                    if (serviceId == Defines.HostServiceId)
                    {
                        return Defines.HostServiceInstanceId;
                    }

                    throw new TransportDisconnectedException(_connection.Address);
                }

                // Once a session exists, a service the server did not list throws
                // UnknownServiceException.
                if (!_serviceInstanceLookup.TryGetValue(serviceId, out serviceInstanceId))
                {
                    // this > should < never happen
                    throw new UnknownServiceException();
                }
            }

            return serviceInstanceId;
        }

        public virtual void Initialize()
        {
            // Clearing first lets Initialize run again without CreateProxy hitting duplicate keys.
            _proxyLookup.Clear();
            CreateProxies();

            // The proxies exist before the connection initializes, so the host proxy is in place
            // for BeginSession when Connected fires.
            _connection.Initialize();
        }

        protected void InvokeEvent(Guid sourceId, byte eventId, IReader eventData)
        {
            // The indexer throws KeyNotFoundException when no proxy was created for the service.
            _proxyLookup[sourceId].RaiseEvent(eventId, eventData);
        }

        T IChannel.InvokeRequest<T>(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
        {
            // Requests go to the connection addressed by instance byte rather than by service
            // Guid.
            return _connection.InvokeRequest<T>(GetServiceInstanceId(serviceId), requestId, requestData, timeout);
        }

        void IChannel.InvokeRequest(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
        {
            _connection.InvokeRequest(GetServiceInstanceId(serviceId), requestId, requestData, timeout);
        }

        protected virtual bool OnConnected()
        {
            // An override returning false suppresses the established-connection log; one that
            // skips this base call never raises Connected.
            RaiseConnected();
            return true;
        }

        protected virtual void OnConnecting()
        {
            RaiseConnecting();
        }
        protected virtual void OnDisconnected()
        {
            RaiseDisconnected();
        }
        protected virtual void OnDisconnecting()
        {
            RaiseDisconnecting();
        }
        protected virtual void OnReconnectFailed()
        {
        }

        protected virtual void OnConnectionSessionRequestTimeout()
        {
        }

        protected virtual void OnConnectionSessionDisconnect()
        {
        }

        private void RaiseConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseConnecting()
        {
            Connecting?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseDisconnecting()
        {
            Disconnecting?.Invoke(this, EventArgs.Empty);
        }

        void IChannel.RaiseEvent(byte eventId, EventTarget target, IEventData eventData)
        {
        }

        private void RemoveConnectionSubscriptions()
        {
            if (_connection == null)
            {
                return;
            }

            _connection.Connected -= Connection_Connected;
            _connection.Connecting -= Connection_Connecting;
            _connection.Disconnecting -= Connection_Disconnecting;
            _connection.Disconnected -= Connection_Disconnected;
            _connection.EventReceived -= Connection_EventReceived;
            _connection.ReconnectFailed -= Connection_ReconnectFailed;
        }

        private bool SecureConnection()
        {
            _secured = _connection.Secure(_securityMode);
            return _secured;
        }

        public virtual void SetConnectionSettings(ConnectionSettings connectionSettings, bool isVirtual)
        {
            // Existing proxies keep pointing at this object, so they use the new connection
            // without being recreated; the new connection gets the same handlers and is
            // initialized at once, and the session maps stay as they were.
            RemoveConnectionSubscriptions();
            _connection.Dispose();
            _connection = null;

            _connection = isVirtual ? new VirtualConnection(_loggerFactory) : new Connection(connectionSettings, _loggerFactory);
            _heartbeatInterval = isVirtual ? 0 : connectionSettings.HeartbeatInterval;
            CreateConnectionSubscriptions();
            _connection.Initialize();
        }

        public void SetSessionGroupIds(List<Guid> groupIds)
        {
            // Uses the host proxy field directly, so Initialize must have created it.
            _hostServiceProxy.SetSessionGroupIds(groupIds, Defines.DefaultRequestTimeout);
        }

        void IChannel.SubscribeAllEvents(Guid serviceId, bool subscribe)
        {
            // Subscriptions are requests to the host service, naming the target service by its
            // instance byte.
            HostService.SubscribeAllEvents(GetServiceInstanceId(serviceId), subscribe, Defines.DefaultRequestTimeout);
        }

        void IChannel.SubscribeEvent(Guid serviceId, byte eventId, bool subscribe)
        {
            HostService.SubscribeEvent(GetServiceInstanceId(serviceId), eventId, subscribe, Defines.DefaultRequestTimeout);
        }

        public virtual void Terminate()
        {
            // The flag covers only the _connection.Terminate call, so disconnects raised during it
            // are neither logged as lost nor passed to OnConnectionSessionDisconnect.
            _terminating = true;

            _connection.Terminate();

            _terminating = false;
        }

        public void UpdateConnectionAddress(string address)
        {
            // Reconnect stays off during the SwitchServer disconnect and is enabled only after the
            // new address is set, regardless of its earlier value.
            _connection.AllowReconnect = false;
            _connection.Disconnect(DisconnectReason.SwitchServer);
            _connection.Address = address;
            _connection.AllowReconnect = true;
        }
    }
}
