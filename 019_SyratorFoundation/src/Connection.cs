using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Syrator.Foundation.Connections;
using Syrator.Foundation.Constants;
using Syrator.Foundation.Messages;
using Syrator.Net;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines connection.
    /// </summary>
    internal class Connection : IConnection, IDisposable, IMessageConsumer
    {
        #region Private Fields

        /// <summary>
        /// Kept so that collaborators created later in Initialize, such as the transport manager
        /// and messenger, get loggers from the same factory.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        private readonly ConnectionSettings _settings;
        /// <summary>
        /// Guards reads and writes of _status. Events are raised and transport work is done outside
        /// this lock so that listeners never run while it is held.
        /// </summary>
        private readonly object _statusLock = new object();

        /// <summary>
        /// This is only set true in Initialize when ReconnectInterval is greater than 0, or later
        /// through the AllowReconnect setter.
        /// </summary>
        private bool _allowReconnect;
        private EventManager _eventManager;
        private HeartbeatManager _heartbeatManager;
        private bool _isDisposed;
        private Messenger _messenger;
        private ReconnectManager _reconnectManager;
        private ReplyManager _replyManager;
        /// <summary>
        /// Moves Disconnected -&gt; Connecting -&gt; Connected -&gt; Disconnecting -&gt;
        /// Disconnected. Read it through Status, or hold _statusLock when using the field directly.
        /// </summary>
        private Status _status;
        /// <summary>
        /// Once set by Terminate it is never cleared. It stops any further automatic reconnect or
        /// protocol-failure disconnect.
        /// </summary>
        private bool _terminating;
        private TransportManager _transportManager;
        private readonly ILogger _logger;

        #endregion

        #region Internal Events

        /// <summary>
        /// Connected event.
        /// </summary>
        public event EventHandler<ConnectEventArgs> Connected;

        /// <summary>
        /// Connecting event.
        /// </summary>
        public event EventHandler Connecting;

        /// <summary>
        /// Disconnected event.
        /// </summary>
        public event EventHandler<DisconnectEventArgs> Disconnected;

        /// <summary>
        /// Disconnecting event.
        /// </summary>
        public event EventHandler Disconnecting;

        /// <summary>
        /// Event received event.
        /// </summary>
        public event EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>
        /// Reconnect failed event.
        /// </summary>
        public event EventHandler ReconnectFailed;

        #endregion Events

        #region Internal Constructors

        /// <summary>
        /// Initialize a connection instance.
        /// </summary>
        /// <param name="settings">Connection settings</param>
        /// <param name="loggerFactory">Logger factory</param>
        internal Connection(ConnectionSettings settings, ILoggerFactory loggerFactory)
        {
            // The settings are read in Initialize, not here, so the constructor does no I/O or
            // validation.
            _settings = settings;
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger(GetType());
            
            // Create reconnect manager
            _reconnectManager = new ReconnectManager();

            // Create event manager
            _eventManager = new EventManager(this, loggerFactory.CreateLogger<EventManager>());

            // Create heartbeat manager
            _heartbeatManager = new HeartbeatManager(this, loggerFactory.CreateLogger<HeartbeatManager>());

            // Create reply manager
            _replyManager = new ReplyManager(this, loggerFactory.CreateLogger<ReplyManager>());

            // Create transport manager
            _transportManager = new TransportManager();
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Gets/sets server address.
        /// </summary>
        /// <exception cref="CommunicationException">Error determining address</exception>
        public string Address
        {
            // Valid only after Initialize has given the transport manager its endpoints.
            get { return _transportManager.Address; }
            set { _transportManager.Address = value; }
        }

        /// <summary>
        /// Gets/sets whether reconnects are allowed.
        /// </summary>
        public bool AllowReconnect
        {
            get { return _allowReconnect; }
            set
            {
                // Toggling only on a real change keeps repeated sets from restarting or stopping
                // the timer again.
                if (_allowReconnect != value)
                {
                    _allowReconnect = value;
                    if (_allowReconnect)
                    {
                        // This enables only if the connection is currently idle and disconnected.
                        // Setting true while connected leaves the timer off until the next
                        // Disconnect.
                        EnableReconnectManager();
                    }
                    else
                    {
                        DisableReconnectManager();
                    }
                }
            }
        }

        private void EnableReconnectManager()
        {
            // Every condition must hold. Without them the timer could start during a connect,
            // while connected, during terminate, or restart a timer that is already running, which
            // would reset its interval.
            if (!_terminating && !_transportManager.Connected && !_reconnectManager.Enabled && Status == Status.Disconnected)
            {
                // This needs the timer created by ReconnectManager.Initialize, so
                // ReconnectInterval must have been greater than 0 when Initialize ran.
                _reconnectManager.Enable(_transportManager.SafeReconnectInterval);
            }
        }

        private void DisableReconnectManager()
        {
            // The guard makes disabling a no-op when reconnecting never started.
            if (_reconnectManager.Enabled)
            {
                _reconnectManager.Disable();
            }
        }

        /// <summary>
        /// Gets available indicator.
        /// </summary>
        public bool Available => _transportManager.Connected;

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets reply manager.
        /// </summary>
        internal ReplyManager ReplyManager => _replyManager;

        /// <summary>
        /// Gets client status.
        /// </summary>
        internal Status Status
        {
            // This locked read gives a consistent value against concurrent Connect and Disconnect
            // calls on other threads.
            get
            {
                lock (_statusLock)
                {
                    return _status;
                }
            }
        }

        /// <summary>
        /// Gets terminating indicator.
        /// </summary>
        internal bool Terminating => _terminating;

        #endregion Public Properties

        #region Internal Methods
        
        /// <summary>
        /// Begin an asynchronous request to the server.
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="callback">Optional callback</param>
        /// <returns>AsyncResult</returns>
        /// <exception cref="CaidOutOfRangeException">ServiceId out of range</exception>
        /// <exception cref="ArgumentException">Command is null</exception>
        /// <exception cref="CommunicationException">Not connected, or disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        internal IAsyncResult BeginInvokeRequest(RequestBase request, AsyncCallback callback)
        {
            // Reset heartbeat
            _heartbeatManager.Reset();

            // Add request to the reply manager first, so it does not timeout before we are ready
            var result = new RequestAsyncResult(request);
            // The callback runs on reply or failure and fills the async result before notifying.
            // Callback is optional and is only called when one was passed.
            _replyManager.AddRequest(request, null, (reply, exception) =>
                                                        {
                                                            result.Reply = reply;
                                                            result.Exception = exception;
                                                            callback?.Invoke(result);
                                                        });

            // If sending fails or the transport is down, the pending request is removed so it
            // cannot later time out and fire the callback for a request that was never sent.
            try
            {
                // Send request, or throw if not connected
                if (!_messenger.Send(request))
                {
                    // Send returns false when not connected. This turns that into a
                    // CommunicationException carrying the current address.
                    throw new TransportDisconnectedException(_transportManager.Address);
                }
            }
            catch
            {
                // Remove request form reply manager
                _replyManager.RemoveRequest(request);
                // Re-throw error
                throw;
            }

            // Reset heartbeat
            _heartbeatManager.Reset();

            // The result completes later through the reply manager callback. EndInvokeRequest
            // rethrows any error it carries.
            return result;
        }

        /// <summary>
        /// Connect to the server.
        /// </summary>
        /// <exception cref="ConnectException">Server could not be resolved</exception>
        public void Connect()
        {
            // The address is captured once so that the exception and Connected event report the
            // endpoint used for this attempt, even if Address changes.
            string address;

            lock (_statusLock)
            {
                // Update status
                _status = Status.Connecting;
                // Connecting blocks a concurrent Disconnect from being skipped and marks this
                // attempt for the check after it.
                LogDiagnostic("Status = " + _status);
            }

            // Get address copy
            address = _transportManager.Address;

            // Raise connecting event
            RaiseConnecting();

            // Managers are enabled before the first receive, so the first message from the server
            // is routed as a reply or event.
            try
            {
                // Connect
                _transportManager.Connect();

                // Ready to receive replies
                _replyManager.Enable();

                // Ready to receive events
                _eventManager.Enable();

                // Attempt to receive exactly one message within timeout
                if (!_messenger.Receive(false))
                {
                    // No message within the timeout counts as a failed connect, and the catch
                    // below tears the link down again.
                    throw new ConnectException(address);
                }
            }
            catch
            {
                // Disconnect on failure
                Disconnect(DisconnectReason.ConnectionFailure);
                // Re-throw exception
                throw;
            }

            // Update status
            lock (_statusLock)
            {
                // A disconnect may have run while connecting. In that case the status stays
                // Disconnected and is not overwritten.
                if (_status == Status.Connecting)
                {
                    _status = Status.Connected;
                    // Connected is still raised below even if the status was not changed here.
                    LogDiagnostic("Status = " + _status);
                }
            }

            // Raise connected event
            RaiseConnected(address);
        }

        /// <summary>
        /// Disconnect from server.
        /// </summary>
        /// <param name="reason">Disconnect reason</param>
        public void Disconnect(DisconnectReason reason)
        {
            // Before Initialize, or after Dispose clears the transport manager, there is nothing
            // to disconnect.
            if (_transportManager?.Address == null)
            {
                return;
            }

            // Copy connected
            // Copy address
            bool connected;
            // The address is captured before the transport is torn down so the Disconnected event
            // can still report it.
            var address = _transportManager.Address;

            // Reaching Disconnected or Disconnecting means another caller owns the teardown, so
            // this call returns and is re-entrant.
            LogDiagnostic("Processing " + reason + " disconnect from " + address);
            // The check and the move to Disconnecting happen under one lock, so only one thread
            // runs the rest of this method.
            lock (_statusLock)
            {
                // Update connected indicator
                connected = _status == Status.Connected;

                // Check status
                if ((_status == Status.Disconnected) || (_status == Status.Disconnecting))
                {
                    return;
                }

                // Update status
                _status = Status.Disconnecting;
                // Disconnecting is only raised for orderly disconnects while the link is still up.
                // It is skipped for timeouts, protocol failures and lost connections.
                LogDiagnostic("Status = " + _status);
            }

            // Check status
            if (_transportManager.Connected && (reason != DisconnectReason.HeartbeatTimeout) && (reason != DisconnectReason.RequestTimeout) && (reason != DisconnectReason.ProtocolFailure) && (reason != DisconnectReason.ConnectionLost))
            {
                // Raise disconnecting event
                RaiseDisconnecting();
            }

            // Disable heartbeat
            if (_heartbeatManager.Enabled)
            {
                // The heartbeat is stopped first so it cannot send or time out against a transport
                // being closed.
                LogDiagnostic("Disabling heartbeat");
                _heartbeatManager.Disable();
            }

            // Disconnect transport, we have to do this on the current thread
            // Before we reset the reader and writer
            LogDiagnostic("Disconnecting transport");
            // This must run on the calling thread and before the messenger reset, or reads and
            // writes could continue on a half-reset messenger.
            _transportManager.Disconnect(reason);

            // Reset messenger
            LogDiagnostic("Resetting messenger");
            // Buffered partial message state is discarded so the next connect starts on a clean
            // stream.
            _messenger.Reset();

            // Disable reply manager
            if (_replyManager.Enabled)
            {
                LogDiagnostic("Disabling reply manager");
                // Disabling after the transport is closed lets pending requests finish with a
                // disconnect rather than wait for their timeout.
                _replyManager.Disable();
            }

            // Disable event manager
            if (_eventManager.Enabled)
            {
                LogDiagnostic("Disabling event manager");
                _eventManager.Disable();
            }

            // Update status
            lock (_statusLock)
            {
                // Update status
                _status = Status.Disconnected;
                // Only now can a new Connect or reconnect go ahead.
                LogDiagnostic("Status = " + _status);
            }

            // Check connected flag
            if (connected)
            {
                // Raise disconnected event
                RaiseDisconnected(reason, address);
            }

            // Check allow reconnect
            if (_allowReconnect)
            {
                // A failed Connect comes here too, so a failed attempt schedules the next one
                // after the reconnect interval.
                EnableReconnectManager();
            }
            else
            {
                // With reconnects off, every disconnect including Shutdown reports
                // ReconnectFailed.
                RaiseReconnectFailed();
            }
        }

        /// <summary>
        /// Dispose connection.
        /// </summary>
        public void Dispose()
        {
            // Check disposed
            if (_isDisposed)
            {
                // A second Dispose is a no-op, but the flag is set only after Dispose(true)
                // completes.
                return;
            }
            // Dispose
            Dispose(true);
            // Disable finalization
            GC.SuppressFinalize(this);
            // Update state
            _isDisposed = true;
        }

        /// <summary>
        /// Dispose connection resources.
        /// </summary>
        /// <param name="disposing">True when disposing managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disconnect runs first while every manager still exists. Disconnect uses them, and
            // after they are nulled it would fail.
            if (disposing)
            {
                // Disconnect
                Disconnect(DisconnectReason.Shutdown);

                // Dispose reconnect manager
                if (_reconnectManager != null)
                {
                    // Each manager is nulled after disposal so a repeated cleanup skips it.
                    _reconnectManager.Dispose();
                    _reconnectManager = null;
                }

                // Dispose event manager
                if (_eventManager != null)
                {
                    _eventManager.Dispose();
                    _eventManager = null;
                }

                // Dispose heartbeat manager
                if (_heartbeatManager != null)
                {
                    _heartbeatManager.Dispose();
                    _heartbeatManager = null;
                }

                // Dispose reply manager
                if (_replyManager != null)
                {
                    _replyManager.Dispose();
                    _replyManager = null;
                }

                // Dispose transport manager
                if (_transportManager != null)
                {
                    _transportManager.Dispose();
                    _transportManager = null;
                }

                // Dispose messenger
                if (_messenger != null)
                {
                    _messenger.Dispose();
                    _messenger = null;
                }
            }
        }

        /// <summary>
        /// Enables heartbeat. Connection is capable of detecting when a connection has been lost or if the remote party is no longer capable of processeing requests.
        /// </summary>
        public void EnableHeartbeat()
        {
            // Enabling twice throws rather than restarting the heartbeat.
            if (_heartbeatManager.Enabled) throw new InvalidOperationException();
            _heartbeatManager.Enable();
        }

        /// <summary>
        /// End a pending asynchronous request to the server.
        /// </summary>
        /// <param name="asyncResult">AsyncResult</param>
        /// <returns>Reply to the request</returns>
        /// <exception cref="CommunicationException">Not connected, or disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        internal Reply EndInvokeRequest(IAsyncResult asyncResult)
        {
            // Cast async result
            var result = asyncResult as RequestAsyncResult;
            // Check for error on invoke
            if (result.Exception != null)
            {
                // Exceptions captured by the reply callback are rethrown here on the caller's
                // thread.
                throw result.Exception;
            }
            // Process reply
            return ProcessReply(result.Reply);
        }

        private bool HaveEndpointAlready(EndPointSettings endpointToAdd, List<EndPointSettings> currentEndpoints)
        {
            // A missing address is treated as a duplicate so that the endpoint is skipped.
            if (String.IsNullOrWhiteSpace(endpointToAdd?.Address)) return true;
            string newAddressTerminalIP;
            int newAddressPort;
            NetworkHelper.ParseAddress(endpointToAdd.Address, out newAddressTerminalIP, out newAddressPort);
            foreach (var existingEndpoint in currentEndpoints)
            {
                string existingEndpointTerminalIP;
                int existingEndpointPort;
                NetworkHelper.ParseAddress(existingEndpoint.Address, out existingEndpointTerminalIP, out existingEndpointPort);
                // Normalising both sides lets "localhost:5000" and this terminal's IP on port 5000
                // count as the same endpoint.
                if (LocalHostDefines.AllLocalHostDefines.Contains(existingEndpointTerminalIP.ToLower()) || string.Equals(existingEndpointTerminalIP, "0.0.0.0")) existingEndpointTerminalIP = NetworkHelper.GetCurrentTerminalIPAddress();
                if (LocalHostDefines.AllLocalHostDefines.Contains(newAddressTerminalIP.ToLower()) || string.Equals(newAddressTerminalIP, "0.0.0.0")) newAddressTerminalIP = NetworkHelper.GetCurrentTerminalIPAddress();
                // Both host and port must match. The same host on another port is a distinct
                // endpoint.
                if (String.Equals(existingEndpointTerminalIP, newAddressTerminalIP, StringComparison.InvariantCultureIgnoreCase) && existingEndpointPort == newAddressPort) return true;
            }
            return false;
        }

        /// <summary>
        /// Initializes the connection, opening a connection if prompted, and confguring a reconnect.
        /// </summary>
        /// <exception cref="ConnectException">A connection error occurred</exception>
        /// <exception cref="SettingsException">An endpoint is missing or is not configured</exception>
        public void Initialize()
        {
            // Initialize reply manager with request timeout
            _replyManager.Initialize(_settings.RequestTimeout);

            // Check endpoint configuration
            if (_settings.EndPoint == null)
            {
                // EndPoint is required and always becomes the first entry. The other endpoints are
                // only fallbacks.
                throw new SettingsException("Missing EndPoint for Connection");
            }

            // The list is ordered primary first. Because of the else, ServerEndPoint takes
            // precedence, and BackupEndPoint is considered only when ServerEndPoint is null or a
            // duplicate.
            List<EndPointSettings> endpointsToProcess = new List<EndPointSettings>() { _settings.EndPoint };
            if (_settings.ServerEndPoint != null && !HaveEndpointAlready(_settings.ServerEndPoint, endpointsToProcess)) endpointsToProcess.Add(_settings.ServerEndPoint);
            else if (_settings.BackupEndPoint != null && !HaveEndpointAlready(_settings.BackupEndPoint, endpointsToProcess)) endpointsToProcess.Add(_settings.BackupEndPoint);

            // Initialize transport manager
            _transportManager.Initialize(endpointsToProcess, _loggerFactory, _settings.ConnectTimeout, _settings.ReconnectInterval, _settings.InitialPrimaryConnectionRetry);
            

            // Initialize messenger
            _messenger = new Messenger(_transportManager.GetActiveTransportAdapter(), this, _loggerFactory.CreateLogger<Messenger>());

            // Initialize heartbeat manager
            _heartbeatManager.Initialize(_settings.HeartbeatInterval, _settings.HeartbeatTimeout, _loggerFactory.CreateLogger<HeartbeatManager>());

            // Check reconnect interval
            if (_settings.ReconnectInterval > 0)
            {
                // Allow reconnect
                _allowReconnect = true;
                // Initialize reconnect manager
                _reconnectManager.Initialize(Reconnect, _settings.ReconnectInterval);
            }

            // Check initial connect
            if (_settings.InitialConnect)
            {
                // Connect
                Connect();
            }
        }

        /// <summary>
        /// Handle an invalid message, disconnect from the server because the stream is out of sync.
        /// </summary>
        /// <param name="reason">Invalid reason</param>
        /// <param name="details">Details</param>
        void IMessageConsumer.InvalidMessage(InvalidMessageReason reason, object details)
        {
            // Log error
            var message = "Invalid message received:  " + reason + " - " + (details ?? string.Empty);
            // Disconnect is queued to the thread pool, not run inline, because this call arrives
            // from the messenger's own receive path, which Disconnect resets.
            _logger.LogError(message);

            // Check terminating flag
            if (!_terminating)
            {
                // Queue disconnect on thread pool
                ThreadPool.QueueUserWorkItem(s => Disconnect(DisconnectReason.ProtocolFailure));
            }
        }

        /// <summary>
        /// Invoke a request to the server.
        /// </summary>
        /// <typeparam name="T">Response type</typeparam>
        /// <param name="serviceInstanceId">Service instance Id</param>
        /// <param name="requestId">Command number</param>
        /// <param name="requestData">Request data</param>
        /// <param name="timeout">Billing utilization timeout. ('-2' == use default timeout, '-1' == infinite, '0' == don't wait for completion, '&gt;0' == finite utilization timeout)</param>
        /// <returns>Response</returns>
        /// <exception cref="CaidOutOfRangeException">ServiceId out of range</exception>
        /// <exception cref="ArgumentException">Command is null</exception>
        /// <exception cref="CommunicationException">Not connected, or disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        public T InvokeRequest<T>(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout) where T : ISerialize, new()
        {
            // Invoke request core
            var reply = InvokeRequestCore(serviceInstanceId, requestId, requestData, timeout);

            // A reply body that does not deserialize leaves the stream out of sync, so the link is
            // dropped.
            try
            {
                // Return response
                return reply.DataReader.ReadObject<T>();
            }
            catch
            {
                // Disconnect because the stream is out of sync
                Disconnect(DisconnectReason.ProtocolFailure);
                // Re-throw error
                throw;
            }
        }

        /// <summary>
        /// Invoke a request to the server.
        /// </summary>
        /// <param name="serviceInstanceId">Service instance Id</param>
        /// <param name="requestId">Command number</param>
        /// <param name="requestData">Request data</param>
        /// <param name="timeout">Billing utilization timeout. ('-2' == use default timeout, '-1' == infinite, '0' == don't wait for completion, '&gt;0' == finite utilization timeout)</param>
        /// <exception cref="CaidOutOfRangeException">ServiceId out of range</exception>
        /// <exception cref="ArgumentException">Command is null</exception>
        /// <exception cref="CommunicationException">Not connected, or disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        public void InvokeRequest(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout)
        {
            // Any reply data is not read here. Only server errors and communication errors are
            // surfaced.
            InvokeRequestCore(serviceInstanceId, requestId, requestData, timeout);
        }

        /// <summary>
        /// Invoke a request to the server.
        /// </summary>
        /// <param name="serviceInstanceId">Service instance Id</param>
        /// <param name="requestId">Command number</param>
        /// <param name="requestData">Request data</param>
        /// <param name="timeout">Billing utilization timeout. ('-2' == use default timeout, '-1' == infinite, '0' == don't wait for completion, '&gt;0' == finite utilization timeout)</param>
        /// <returns>Reply</returns>
        /// <exception cref="CaidOutOfRangeException">ServiceId out of range</exception>
        /// <exception cref="ArgumentException">Command is null</exception>
        /// <exception cref="CommunicationException">Not connected, or disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        private Reply InvokeRequestCore(byte serviceInstanceId, ushort requestId, IRequestData requestData, int timeout)
        {
            // Reset heartbeat
            _heartbeatManager.Reset();

            // Create request
            var request = new Request(serviceInstanceId, requestId, requestData);

            // Create reply event
            var replyEvent = new ManualResetEvent(false);

            // Add request to the reply manager first, so it does not timeout before we are ready
            _replyManager.AddRequest(request, replyEvent, null);

            // As in BeginInvokeRequest, an unsent request is removed so it cannot linger until
            // timeout.
            try
            {
                // Send request, or throw if not connected
                if (!_messenger.Send(request))
                {
                    throw new TransportDisconnectedException(_transportManager.Address);
                }
            }
            catch
            {
                // Remove request form reply manager
                _replyManager.RemoveRequest(request);
                // Re-throw error
                throw;
            }

            // Reset heartbeat
            _heartbeatManager.Reset();

            // Wait for reply
            var reply = _replyManager.WaitForReply(request, timeout);
            // Process reply
            return ProcessReply(reply);
        }

        /// <summary>
        /// Log diagnostic message.
        /// </summary>
        /// <param name="message">Diagnostic message</param>
        private void LogDiagnostic(string message)
        {
            // Debug level, so these status traces cost little when debug logging is off.
            _logger.LogDebug("Connection:  " + message);
        }

        /// <summary>
        /// Handle a received message, this is the core message processing.
        /// </summary>
        /// <param name="message">Received message</param>
        void IMessageConsumer.MessageReceived(Message message)
        {
            // Notify reply manager
            _replyManager.MessageReceived(message);

            // Process replies and events inline so ordering is maintained
            switch (message.Type)
            {
                // The reply manager is notified of every message first, then replies and events
                // are handled on this thread in arrival order.
                case MessageType.Reply:
                    // Cast reply
                    var reply = (Reply)message;
                    // Replies are matched to pending requests by the reply manager, which wakes
                    // the waiting caller.
                    LogDiagnostic($"Received reply {reply.MessageId}.");
                    // Add reply
                    _replyManager.AddReply(reply);
                    break;
                // Event listeners run synchronously on the receive thread, so a slow handler
                // delays every later message.
                case MessageType.Event:
                    // Cast event
                    var evt = (Event)message;
                    _eventManager.Invoke(evt);
                    break;
            }
        }
        
        #endregion
        
        /// <summary>
        /// This gives the reply manager early notice of an incoming message's type and id before
        /// the whole message is read.
        /// </summary>
        void IMessageConsumer.MessageReceiving(int size, int received, MessageType type, byte id)
        {
            _replyManager.MessageReceiving(type, id);
        }

        /// <summary>
        /// Check reply for an error.
        /// </summary>
        /// <param name="reply">Reply</param>
        /// <returns>Reply</returns>
        /// <exception cref="CommunicationException">Disconnect occurred while processing request</exception>
        /// <exception cref="Exception">Server returned an exception</exception>
        private Reply ProcessReply(Reply reply)
        {
            // Check for error
            if (reply.Exception != null)
            {
                // A server-side or disconnect error stored on the reply is thrown to the caller
                // instead of returned.
                throw reply.Exception;
            }
            // Return reply
            return reply;
        }

        /// <summary>
        /// Raise connected event.
        /// </summary>
        /// <param name="address">Server address</param>
        private void RaiseConnected(string address)
        {
            // The delegate is copied so a concurrent unsubscribe cannot null it between the check
            // and the call.
            var connected = Connected;
            if (connected != null)
            {
                // Create event argument
                var args = new ConnectEventArgs(address);
                // Raise event
                connected(this, args);
            }
        }

        /// <summary>
        /// Raise connecting event.
        /// </summary>
        private void RaiseConnecting()
        {
            Connecting?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raise disconnected event.
        /// </summary>
        /// <param name="reason">Disconnect reason</param>
        /// <param name="address">Server address</param>
        private void RaiseDisconnected(DisconnectReason reason, string address)
        {
            var disconnected = Disconnected;
            if (disconnected != null)
            {
                // Create event argument
                var args = new DisconnectEventArgs(address, reason);
                // Raise event
                disconnected(this, args);
            }
        }

        /// <summary>
        /// Raise disconnecting event.
        /// </summary>
        private void RaiseDisconnecting()
        {
            Disconnecting?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raise event received event.
        /// </summary>
        /// <param name="evt">Event</param>
        internal void RaiseEventReceived(Event evt)
        {
            // Listeners run on the calling thread, and an exception from them reaches the message
            // processing path.
            var synchronizeObject = EventReceived;
            if (synchronizeObject != null)
            {
                // Create args
                var args = new EventReceivedEventArgs(evt.SourceId, evt.EventId, evt.DataReader);
                // Invoke synchronously
                synchronizeObject(this, args);
            }
        }

        /// <summary>
        /// Raise reconnect failed event.
        /// </summary>
        private void RaiseReconnectFailed()
        {
            // Also raised on every disconnect when reconnects are off, not only after a failed
            // reconnect attempt.
            ReconnectFailed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Receive inbound messages.
        /// </summary>
        /// <returns>True if successful, otherwise false</returns>
        public bool Receive()
        {
            // Passing true asks the messenger for continuous reception, unlike the single bounded
            // read used during Connect.
            return _messenger.Receive(true);
        }

        /// <summary>
        /// Reconnect to the server.
        /// </summary>
        private void Reconnect()
        {
            // Check disposal
            if (_isDisposed) return;

            // Log
            LogDiagnostic("Attempting reconnect");

            // Disable automatic reconnect
            DisableReconnectManager();

            // Connect
            try
            {
                // Connect
                Connect();
            }
            catch (CommunicationException ex)
            {
                // Log
                _logger.LogError(ex, "Exception during reconnect to {Address}", Address);
                // Raise reconnect failed event
                RaiseReconnectFailed();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Log
                var message = "Unhandled exception reconnecting";
                _logger.LogError(ex, message);
            }
        }

        /// <summary>
        /// Negotiate a secure connection.
        /// </summary>
        /// <returns>True if security mode is supported, otherwise false</returns>
        /// <exception cref="ThreadAbortException">Thread aborted during execution</exception>
        /// <exception cref="SockException">Network communication error occurred</exception>
        /// <exception cref="ObjectDisposedException">Connection closed during negotiation</exception>
        public bool Secure(SecurityMode securityMode)
        {
            // Do secure
            return _transportManager.Secure(securityMode, _settings.ConnectTimeout);
        }

        /// <summary>
        /// Terminate connection.
        /// </summary>
        public void Terminate()
        {
            // Terminating is set before any teardown, so a concurrent transport-lost or
            // invalid-message notice does not start a new disconnect or reconnect.
            LogDiagnostic("Terminating");

            // Update terminating flag
            _terminating = true;

            // Disable reconnect manager
            if (_reconnectManager.Enabled)
            {
                // The timer is stopped early so it cannot fire Reconnect while the connection is
                // being torn down.
                _reconnectManager.Disable();
            }

            // Check transport manager initialization, and disconnect
            // Must be initialized, otherwise we would end up asking for the transport address
            // If initial connect fails, so we cannot disconnect, but we can terminate
            if (_transportManager.Initialized)
            {
                // Disconnect
                Disconnect(DisconnectReason.Shutdown);

                // Terminate transport manager
                _transportManager.Terminate();
            }

            // Terminate heartbeat manager
            _heartbeatManager.Terminate();

            // Check reconnect interval
            if (_settings.ReconnectInterval > 0)
            {
                // Dispose reconnect manager
                _reconnectManager.Dispose();
            }
        }

        /// <summary>
        /// Handle a transport disconnect.
        /// </summary>
        void IMessageConsumer.TransportDisconnected()
        {
            // Check terminating flag
            if (!_terminating)
            {
                // The status is read under the lock. Only a link that was fully Connected triggers
                // this disconnect, so a failure during Connect is left to its own catch block.
                bool connected;
                lock (_statusLock)
                {
                    // Capture connected indicator
                    connected = _status == Status.Connected;
                }

                // Check connected flag
                if (connected)
                {
                    // Log it
                    LogDiagnostic("Messenger reports disconnect");

                    // Perform disconnect
                    Disconnect(DisconnectReason.ConnectionLost);
                }
            }
        }
    }
}
