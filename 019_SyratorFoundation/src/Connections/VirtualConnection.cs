/*
 * Implements IConnection in-process: instead of using a network transport, it registers a
 * VirtualClient with ClientManager and passes requests straight to that client. Connect and
 * Disconnect raise the same Connecting/Connected and Disconnecting/Disconnected events as a
 * connection would, and events the client raises are forwarded through EventReceived. _client and
 * _isConnected are guarded by _lockObject; a request reads the client under the lock and fails
 * with TransportDisconnectedException when none is set. Heartbeat and reconnect settings are
 * ignored, and Secure is not supported.
 */
using System;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using Exception = System.Exception;
namespace Syrator.Foundation.Connections
{
    public class VirtualConnection : IConnection, IDisposable
    {
        #region Private Fields

        private readonly ILoggerFactory _loggerFactory;

        #endregion

        #region IConnection Properties

        /// <summary>
        /// Always returns the constant address; the setter discards its value.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set {}
        }

        /// <summary>
        /// Always false; the setter is ignored.
        /// </summary>
        public bool AllowReconnect
        {
            get { return false; }
            set {}
        }

        public bool Available { get { return true; } } 
                #endregion

        private const string _address = "virtual";

        private VirtualClient _client;

        private readonly object _lockObject = new object();
        private bool _isConnected;
        private bool _isDisposed;
        /// <summary>
        /// Message ids start at 1, and 0 is never handed out.
        /// </summary>
        private byte _nextMessageId = 1;

        public VirtualConnection(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }

        public event EventHandler<ConnectEventArgs> Connected;

        public event EventHandler Connecting;

        public event EventHandler<DisconnectEventArgs> Disconnected;

        public event EventHandler Disconnecting;

        public event EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>
        /// Handlers are never stored, so subscribing has no effect and this event is never raised.
        /// </summary>
        public event EventHandler ReconnectFailed
        {
            add
            {
                //Do nothing since Virtual Connection cannot fail or reconnect.
            }
            remove
            {
                //Do nothing since Virtual Connection cannot fail or reconnect.
            }
        }

        #region Methods

        /// <summary>
        /// Forwards the client's events unchanged, with this connection as the sender.
        /// </summary>
        private void Client_EventReceived(object sender, EventReceivedEventArgs e)
        {
            RaiseEventReceived(e);
        }

        public void Connect()
        {
            // Connecting is raised before the lock is taken and Connected after it is released, so
            // handlers never run while _lockObject is held.
            RaiseConnecting();
            lock (_lockObject)
            {
                _client = new VirtualClient();
                _client.EventReceived += Client_EventReceived;
                ClientManager.Add(_client, _loggerFactory.CreateLogger(typeof(ClientManager)));
                _isConnected = true;
            }

            RaiseConnected();
        }

        public void Disconnect(DisconnectReason reason)
        {
            // When not connected, this does nothing and raises no events.
            if (_isConnected)
            {
                RaiseDisconnecting();
                // ClientManager is always told Disconnected, while the Disconnected event reports
                // the caller's reason.
                ClientManager.Disconnect(_client.Id, HostService.ClientDisconnectReason.Disconnected, _loggerFactory.CreateLogger(typeof(ClientManager)));
                lock (_lockObject)
                {
                    _client = null;
                    _isConnected = false;
                }

                RaiseDisconnected(reason);
            }
        }

        /// <summary>
        /// Unlike Disconnect, this raises no Disconnecting or Disconnected events.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler and removes a connected client from ClientManager.
                if (_client != null)
                {
                    _client.EventReceived -= Client_EventReceived;
                    if (_isConnected)
                    {
                        ClientManager.Disconnect(_client.Id, HostService.ClientDisconnectReason.Disconnected, _loggerFactory.CreateLogger(typeof(ClientManager)));
                        _isConnected = false;
                    }
                    _client = null;
                }
            }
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

        /// <summary>
        /// Has no effect for a virtual connection.
        /// </summary>
        public void EnableHeartbeat()
        {
            //Do nothing
        }

        /// <summary>
        /// Has no effect for a virtual connection.
        /// </summary>
        public void Initialize()
        {
            //Do nothing
        }

        /// <summary>
        /// Reads the reply body as a T after InvokeRequestCore has thrown any exception the reply
        /// carries.
        /// </summary>
        public T InvokeRequest<T>(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout)
            where T : ISerialize, new()
        {
            Reply reply = InvokeRequestCore(serviceInstanceId, requestId, requestData, timeout);
            return reply.DataReader.ReadObject<T>();
        }

        public void InvokeRequest(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout)
        {
            InvokeRequestCore(serviceInstanceId, requestId, requestData, timeout);
        }

        /// <summary>
        /// The message id is assigned before the client check, so a request that fails as
        /// disconnected still uses up an id.
        /// </summary>
        private Reply InvokeRequestCore(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout)
        {
            var request = new Request(serviceInstanceId, requestId, requestData);
            PrepareRequest(request);

            // The client is copied under the lock and then used outside it, so a slow request does
            // not block Connect or Disconnect.
            VirtualClient instance;
            lock (_lockObject)
            {
                instance = _client;
            }

            if (instance == null)
            {
                throw new TransportDisconnectedException(_address);
            }
            
            // The timeout is passed to the client unchanged.
            Reply reply = instance.InvokeRequest(request, timeout);
            return ProcessReply(reply);
        }

        /// <summary>
        /// Ids cycle from 1 to 255 and skip 0; after 255 the next id is 1. The read and the
        /// increment share the lock, so concurrent requests get different ids until the cycle
        /// wraps.
        /// </summary>
        private void PrepareRequest(RequestBase request)
        {
            lock (_lockObject)
            {
                request.MessageId = _nextMessageId;
                if (_nextMessageId == byte.MaxValue)
                {
                    _nextMessageId = 1;
                }
                else
                {
                    _nextMessageId++;
                }
            }
        }

        private Reply ProcessReply(Reply reply)
        {
            if (reply.Exception != null)
            {
                // An exception carried in the reply is thrown to the caller instead of returning
                // the reply.
                throw reply.Exception;
            }
            else
            {
                return reply;
            }
        }

        private void RaiseConnected()
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            var evt = Connected;
            if (evt != null)
            {
                var eventArgs = new ConnectEventArgs(Address);
                evt(this, eventArgs);
            }
        }

        private void RaiseConnecting()
        {
            var evt = Connecting;
            evt?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseDisconnected(DisconnectReason reason)
        {
            var evt = Disconnected;
            if (evt != null)
            {
                var eventArgs = new DisconnectEventArgs(Address, reason);
                evt(this, eventArgs);
            }
        }

        private void RaiseDisconnecting()
        {
            var evt = Disconnecting;
            evt?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseEventReceived(EventReceivedEventArgs args)
        {
            var evt = EventReceived;
            evt?.Invoke(this, args);
        }

        /// <summary>
        /// Always returns true without doing any work.
        /// </summary>
        public bool Receive()
        {
            return true;
        }

        /// <summary>
        /// Any call throws NotSupportedException.
        /// </summary>
        public bool Secure(SecurityMode securityMode)
        {
            throw new NotSupportedException();
        }

        public void Terminate()
        {
            // Terminate is a Disconnect with Shutdown as the reason, so it does nothing when not
            // connected.
            Disconnect(DisconnectReason.Shutdown);
        }
        #endregion
    }
}
