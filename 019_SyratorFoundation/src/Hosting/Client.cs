/*
 * Represents one connected remote peer on the host side: it owns a Messenger over the peer's
 * transport and, as its IMessageConsumer, passes received messages, protocol errors and
 * disconnects on to ClientManager. BeginSession sets the session data: group ids, heartbeat
 * interval, protocol version and connected client id. The inactivity check and message routing
 * read that data. Upgrading to a secure transport takes three steps. BeginSecureAfterSend arms it,
 * the next SendAsync sends one more message in the clear, and when that send completes the
 * transport's TLS handshake starts and ends in the stored callback. Session and securing state
 * changes are made under _lockObject.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Syrator.Foundation.Connections;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;
using System.Threading;
using System.Security.Cryptography.X509Certificates;

namespace Syrator.Foundation.Hosting
{
    /// <summary>
    /// Client
    /// </summary>
    public class Client : IClient, IMessageSource, IMessageConsumer, IDisposable
    {
        /// <summary>
        /// Progress of the secure upgrade; Securing blocks new upgrades and incoming messages,
        /// while Failed allows another attempt just like Idle.
        /// </summary>
        private enum SecureStatus
        {
            Idle,
            Securing,
            Secured,
            Failed
        }

        /// <summary>
        /// Server certificate handed to the transport's BeginSecure; the IP endpoint only loads one
        /// in Ssl mode, so otherwise it stays null.
        /// </summary>
        private readonly X509Certificate _certificate;

        private readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Set by BeginSession and zero until then; the inactivity check skips any client whose
        /// interval is zero or less.
        /// </summary>
        private int _heartbeatInterval;

        private readonly Guid _id;

        private bool _isDisconnected;

        /// <summary>
        /// Refreshed whenever a message is received or partly received; InactivityManager compares
        /// its age with the heartbeat interval times its factor.
        /// </summary>
        private DateTime _lastActivity;

        private readonly Messenger _messenger;

        private readonly string _name;

        private int _protocolVersion;

        /// <summary>
        /// Non-null only between BeginSecureAfterSend and the end of the upgrade; its presence is
        /// what makes SendAsync chain the TLS handshake after the send.
        /// </summary>
        private Action<IClient, bool> _secureCallback;

        private SecureStatus _secureStatus;

        private readonly SecurityMode _securityMode;

        private bool _sessionStarted;

        private readonly ITransport _transport;

        /// <summary>
        /// BeginSession and SetGroupIds replace the whole set rather than editing it in place.
        /// </summary>
        private HashSet<Guid> _groupIds = new HashSet<Guid>();

        private readonly object _lockObject = new object();

        internal Client(ITransport transport, SecurityMode securityMode, X509Certificate certificate, ILoggerFactory loggerFactory)
        {
            _transport = transport;
            _securityMode = securityMode;
            _certificate = certificate;
            _loggerFactory = loggerFactory;
            // The Messenger reports back to this instance through IMessageConsumer, which is how
            // received messages reach ClientManager.
            _messenger = new Messenger(_transport, this, loggerFactory.CreateLogger<Messenger>());
            _id = Guid.NewGuid();
            // The remote address doubles as the display name used in log lines.
            _name = _transport.RemoteAddress;
        }

        /// <summary>
        /// BeginSecureAfterSend
        /// </summary>
        /// <param name="callback"></param>
        public void BeginSecureAfterSend(Action<IClient, bool> callback)
        {
            // A null callback is rejected because a null _secureCallback is how SendAsync tells
            // that no upgrade is pending.
            if (callback == null)
            {
                throw new ArgumentException("callback cannot be null");
            }

            lock (_lockObject)
            {
                if (_secureStatus == SecureStatus.Securing)
                {
                    throw new InvalidOperationException("Connection already being secured");
                }

                if (_secureStatus == SecureStatus.Secured)
                {
                    throw new InvalidOperationException("Connection already secured");
                }

                _secureStatus = SecureStatus.Securing;
                _secureCallback = callback;
            }
        }

        /// <summary>
        /// A second call before EndSession throws. The group set is reset to the single group in
        /// clientInfo, and the activity clock restarts so the client is not judged stale straight
        /// away.
        /// </summary>
        public void BeginSession(BeginSessionClientInfo clientInfo)
        {
            lock (_lockObject)
            {
                if (_sessionStarted)
                {
                    throw new InvalidOperationException("Session already started");
                }

                _groupIds = new HashSet<Guid> { clientInfo.GroupId };
                _heartbeatInterval = clientInfo.HearbeatInterval;
                _lastActivity = DateTime.Now;
                _protocolVersion = clientInfo.ProtocolVersion;
                _sessionStarted = true;
                ConnectedClientId = clientInfo.ClientInstanceId;
            }
        }

        /// <summary>
        /// Queued to the thread pool by ProcessDisconnect, so the disconnect work runs off the
        /// transport or handshake callback thread that detected the failure.
        /// </summary>
        private void DisconnectThread(object state)
        {
            ClientManager.Disconnect(this, ClientDisconnectReason.Disconnected, _loggerFactory.CreateLogger(typeof(ClientManager)));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// If disposing equals true, the method has been called directly 
        /// or indirectly by a user's code and managed resources are disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _messenger?.Dispose();
            }
        }

        /// <summary>
        /// Sets IsDisconnected, which ClientManager.Disconnect checks first, so a later Disconnect
        /// for this client does nothing.
        /// </summary>
        public void EndSession()
        {
            lock (_lockObject)
            {
                _isDisconnected = true;
                _sessionStarted = false;
            }
        }

        /// <summary>
        /// Takes and clears the pending callback and records the outcome under the lock, then
        /// invokes it after releasing the lock; because the field is cleared first, a second call
        /// finds null and the callback fires at most once per attempt.
        /// </summary>
        private void InvokeSecureCallback(bool success)
        {
            Action<IClient, bool> callback;
            lock (_lockObject)
            {
                callback = _secureCallback;
                _secureCallback = null;
                _secureStatus = success ? SecureStatus.Secured : SecureStatus.Failed;
            }

            callback?.Invoke(this, success);
        }

        private void ProcessDisconnect()
        {
            ThreadPool.QueueUserWorkItem(DisconnectThread);
        }

        public bool Receive(bool autoContinue)
        {
            return _messenger.Receive(autoContinue);
        }

        /// <summary>
        /// Completes the handshake started in SendCallback; a failed handshake queues a disconnect
        /// and reports false, and a successful one marks the client Secured.
        /// </summary>
        private void SecureCallback(IAsyncResult result)
        {
            var success = _transport.EndSecure(result);
            if (!success)
            {
                ProcessDisconnect();
            }

            InvokeSecureCallback(success);
        }

        /// <summary>
        /// Reads the pending callback under the lock. When an upgrade is armed, SendCallback
        /// becomes the messenger's completion callback so the handshake follows this send;
        /// otherwise no callback is passed. If the messenger refuses the send, an armed upgrade is
        /// failed at once.
        /// </summary>
        internal bool SendAsync(Message message)
        {
            Action<bool> callback;
            lock (_lockObject)
            {
                callback = (_secureCallback == null) ? (Action<bool>)null : SendCallback;
            }

            var result = _messenger.SendAsync(message, callback);
            if (!result)
            {
                if (callback != null)
                {
                    InvokeSecureCallback(false);
                }
            }

            return result;
        }

        /// <summary>
        /// If the transport cannot start the handshake, the client is disconnected and the upgrade
        /// failed, but only while a callback is still pending, so the failure is not reported
        /// twice.
        /// </summary>
        private void SendCallback(bool result)
        {
            if (!_transport.BeginSecure(_securityMode, false, _certificate, SecureCallback, null))
            {
                Action<IClient, bool> callback;
                lock (_lockObject)
                {
                    callback = _secureCallback;
                }

                if (callback != null)
                {
                    ProcessDisconnect();
                    InvokeSecureCallback(false);
                }
            }
        }

        /// <summary>
        /// The sequence is copied into a new set, so later changes to the caller's collection do
        /// not reach the client, and duplicate ids collapse.
        /// </summary>
        public void SetGroupIds(IEnumerable<Guid> groupIds)
        {
            _groupIds = new HashSet<Guid>(groupIds);
        }

        /// <summary>
        /// Only closes the transport; registry removal and session cleanup happen in
        /// ClientManager.Disconnect, which calls this.
        /// </summary>
        public void Terminate()
        {
            _transport.Disconnect();
        }

        internal HashSet<Guid> GroupIds => _groupIds;

        internal int HeartbeatInterval => _heartbeatInterval;

        /// <summary>
        /// message source id
        /// </summary>
        public Guid Id => _id;

        public Guid? ConnectedClientId { get; private set; }

        public bool IsDisconnected => _isDisconnected;

        internal DateTime LastActivityTime => _lastActivity;

        public string Name => _name;

        public int ProtocolVersion => _protocolVersion;

        /// <summary>
        /// The security mode used for connection to the host.
        /// </summary>
        public SecurityMode SecurityMode => _securityMode;


        /// <summary>
        /// IMessageConsumer - InvalidMessage (transport invalid message)
        /// </summary>
        /// <param name="reason"></param>
        /// <param name="details"></param>
        void IMessageConsumer.InvalidMessage(InvalidMessageReason reason, object details)
        {
            ClientManager.InvalidMessage(this, reason, details, _loggerFactory.CreateLogger(typeof(ClientManager)));
        }

        /// <summary>
        /// IMessageConsumer // Transport
        /// </summary>
        /// <param name="size"></param>
        /// <param name="received"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        void IMessageConsumer.MessageReceiving(int size, int received, MessageType type, byte id)
        {
            // Data arriving while the handshake is in progress is treated as an error, thrown back
            // into the messenger's receive path.
            lock (_lockObject)
            {
                if (_secureStatus == SecureStatus.Securing)
                {
                    throw new InvalidOperationException("Message receiving while securing connection");
                }
            }

            _lastActivity = DateTime.Now;
        }

        /// <summary>
        /// IMessageConsumer // Transport
        /// </summary>
        /// <param name="message"></param>
        void IMessageConsumer.MessageReceived(Message message)
        {
            // Stamps this client as the message's source before routing, so the router sees which
            // client sent it.
            _lastActivity = DateTime.Now;
            message.Source = this;
            ClientManager.Received(message);
        }

        /// <summary>
        /// IMessageConsumer // Transport
        /// </summary>
        void IMessageConsumer.TransportDisconnected()
        {
            // A closed transport takes the same queued disconnect path as a failed handshake.
            ProcessDisconnect();
        }

        /// <summary>
        /// IMessageSource
        /// </summary>
        HashSet<Guid> IMessageSource.GroupIds => _groupIds;

        /// <summary>
        /// IMessageSource
        /// </summary>
        Guid IMessageSource.Id => _id;

        /// <summary>
        /// IMessageSource
        /// </summary>
        string IMessageSource.Name => Name;
    }
}
