/*
 * Keeps one transport per configured endpoint and routes connect, secure, address and disconnect
 * calls to a single active one. Every transport is registered with a TransportVoter. The voter is
 * told when a session starts, and on disconnect it may replace the active transport and reconnect
 * interval through ref parameters. Initialize must run first, because members reading
 * _activeTransport have nothing until an endpoint is added. GetActiveTransportAdapter returns an
 * ITransport that looks up the active transport on every call, so its holder follows any switch.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Syrator.Foundation.Connections;
using Microsoft.Extensions.Logging;

#endregion

namespace Syrator.Foundation
{
    internal class TransportManager : IDisposable
    {
        private readonly List<ITransport> _transports = new List<ITransport>();
        private readonly TransportVoter _voter = new TransportVoter();

        private ITransport _activeTransport;
        private int _connectTimeout;
        private bool _isDisposed;
        private ILogger<TransportManager> _logger;
        private int _reconnectInterval;
        private ILoggerFactory _loggerFactory;

        internal string Address
        {
            get { return _activeTransport.Address; }
            set { _activeTransport.Address = value; }
        }

        internal bool Connected
        {
            get { return _activeTransport.Connected; }
        }

        internal bool Initialized
        {
            // Initialize creates the logger, so a non-null logger marks that it has run.
            get { return _logger != null; }
        }

        internal int ReconnectInterval
        {
            get { return _reconnectInterval; }
        }

        internal int SafeReconnectInterval
        {
            // Clamps to at least 1: an interval of 0 or -5 gives 1, while 5000 stays 5000.
            get { return ReconnectInterval > 0 ? ReconnectInterval : 1; }
        }

        private void AddEndPoint(EndPointSettings endPointSettings)
        {
            var transport = CreateTransport(endPointSettings);

            _transports.Add(transport);

            _voter.Register(transport);

            // The first endpoint added becomes the initial active transport.
            if (_activeTransport == null)
            {
                _activeTransport = transport;
            }
        }

        internal void Connect()
        {
            // The voter is told of the session before the connection attempt, which uses the
            // timeout stored by Initialize.
            _voter.StartSession(_activeTransport);
            _activeTransport.Connect(_connectTimeout);
        }

        private ITransport CreateTransport(EndPointSettings settings)
        {
            // Only IPEndPointSettings produce a transport, a TcpTransport built from its host,
            // port and certificate overrides; any other settings type gives null.
            var ipEndpointSettings = settings as IPEndPointSettings;
            if (ipEndpointSettings != null)
            {
                return new TcpTransport(ipEndpointSettings.Host, ipEndpointSettings.Port,
                                        ipEndpointSettings.CertificateOverrides, _loggerFactory.CreateLogger<TcpTransport>());
            }
            return null;
        }

        internal void Disconnect(DisconnectReason reason)
        {
            _activeTransport.Disconnect();
            // Passed by ref so the voter can swap the active transport and change the reconnect
            // interval after the current one is disconnected.
            _voter.EndSession(ref _activeTransport, ref _reconnectInterval, reason);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the active transport is disposed here; Terminate is what closes every
                // transport in the list.
                if (_activeTransport != null)
                {
                    _activeTransport.Dispose();
                    _activeTransport = null;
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

        internal ITransport GetActiveTransportAdapter()
        {
            // The lambda reads the field at call time rather than capturing the transport active
            // now.
            return new ActiveTransportProxy(() => _activeTransport);
        }

        internal void Initialize(List<EndPointSettings> endPoints, ILoggerFactory loggerFactory, int timeout, int reconnectInterval, int primaryConnectionRetry)
        {
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger<TransportManager>();
            _connectTimeout = timeout;
            _reconnectInterval = reconnectInterval;

            foreach (var endPoint in endPoints)
            {
                AddEndPoint(endPoint);
            }

            // The voter is initialized only after every endpoint has been registered with it.
            _voter.Initialize(reconnectInterval, primaryConnectionRetry, _loggerFactory);
        }

        internal bool Secure(SecurityMode securityMode, int readTimeout)
        {
            // Secures as the client side, with no certificate.
            return _activeTransport.Secure(securityMode, true, null, readTimeout);
        }

        internal void Terminate()
        {
            foreach (var transport in _transports)
            {
                transport.Close();
            }
        }

        /// <summary>
        /// Forwards every ITransport member to whatever _activeTransport holds at the moment of the
        /// call, so consecutive calls may reach different transports if the active one changes.
        /// </summary>
        private class ActiveTransportProxy : ITransport
        {
            private readonly Func<ITransport> _activeTransportFunc;

            private ITransport ActiveTransport
            {
                get { return _activeTransportFunc.Invoke(); }
            }

            string ITransport.Address
            {
                get { return ActiveTransport.Address; }
                set { ActiveTransport.Address = value; }
            }

            bool ITransport.Connected
            {
                get { return ActiveTransport.Connected; }
            }

            string ITransport.RemoteAddress
            {
                get { return ActiveTransport.RemoteAddress; }
            }

            internal ActiveTransportProxy(Func<ITransport> activeTransportFunc)
            {
                _activeTransportFunc = activeTransportFunc;
            }

            bool ITransport.BeginReceive(byte[] buffer, int position, int length, AsyncCallback callback, object state)
            {
                return ActiveTransport.BeginReceive(buffer, position, length, callback, state);
            }

            bool ITransport.BeginSecure(SecurityMode securityMode, bool isClient, X509Certificate certificate, AsyncCallback callback, object state)
            {
                return ActiveTransport.BeginSecure(securityMode, isClient, certificate, callback, state);
            }

            bool ITransport.BeginSend(byte[] buffer, int position, int length, AsyncCallback callback, object state)
            {
                return ActiveTransport.BeginSend(buffer, position, length, callback, state);
            }

            void ITransport.Close()
            {
                ActiveTransport.Close();
            }

            void ITransport.Connect(int timeout)
            {
                ActiveTransport.Connect(timeout);
            }

            void ITransport.Disconnect()
            {
                ActiveTransport.Disconnect();
            }

            void IDisposable.Dispose()
            {
                // The null check covers a manager that has already disposed and cleared its active
                // transport.
                ActiveTransport?.Dispose();
            }

            bool ITransport.EndReceive(IAsyncResult result, out int bytesReceived)
            {
                return ActiveTransport.EndReceive(result, out bytesReceived);
            }

            bool ITransport.EndSecure(IAsyncResult result)
            {
                return ActiveTransport.EndSecure(result);
            }

            bool ITransport.EndSend(IAsyncResult result, out int bytesSent)
            {
                return ActiveTransport.EndSend(result, out bytesSent);
            }

            bool ITransport.Secure(SecurityMode securityMode, bool isClient, X509Certificate certificate, int readTimeout)
            {
                return ActiveTransport.Secure(securityMode, isClient, certificate, readTimeout);
            }

            bool ITransport.Send(byte[] buffer, int position, int length)
            {
                return ActiveTransport.Send(buffer, position, length);
            }
        }
    }
}
