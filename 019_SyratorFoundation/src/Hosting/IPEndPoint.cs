/*
 * Listens for TCP connections on one IPv4 address and port and turns each accepted socket into a
 * Client registered with ClientManager. Initialize loads the SSL certificate when required and
 * binds the socket. AllowConnections starts or stops listening, and Accept posts the next accept
 * after each connection. The socket, the allow flag and the accept loop are coordinated under
 * _lockObject.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography.X509Certificates;
using Syrator.Foundation.Connections;
using System.Linq;

namespace Syrator.Foundation.Hosting
{
    internal class IPEndPoint : EndPoint
    {
        /// <summary>
        /// Backlog passed to Socket.Listen: how many pending connections the OS may queue before
        /// they are accepted.
        /// </summary>
        private const int _maxQueueSize = 100;

        private readonly object _lockObject = new object();

        /// <summary>
        /// Stays null unless the security mode is Ssl, and is passed to every Client this endpoint
        /// creates.
        /// </summary>
        private X509Certificate _certificate;
        private readonly string _certificateName;
        private readonly ILogger<IPEndPoint> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private bool _connectionsAllowed;
        private readonly string _host;
        private readonly int _port;
        private readonly IPEndPointSecurityMode _securityMode;
        private Socket _socket;

        /// <summary>
        /// Completion callback of BeginAccept. The socket passed as state must still be the current
        /// _socket, so a callback from a closed or replaced socket does nothing. The loop also
        /// stops when connections are disallowed. Errors are handled per connection, and the next
        /// accept is posted after each attempt while connections are allowed.
        /// </summary>
        private void Accept(IAsyncResult asyncResult)
        {
            var socket = (Socket)asyncResult.AsyncState;

            lock (_lockObject)
            {
                if (_connectionsAllowed && (socket == _socket))
                {
                    try
                    {
                        var clientSocket = socket.EndAccept(asyncResult);
                        // Disables Nagle's algorithm so small messages are sent without waiting to
                        // be batched.
                        clientSocket.NoDelay = true;
                        var newTransport = new TcpTransport(clientSocket, _loggerFactory.CreateLogger<TcpTransport>());
                        // Maps the endpoint's security setting onto the transport-level mode.
                        var mode = _securityMode == IPEndPointSecurityMode.Ssl ? SecurityMode.Ssl : SecurityMode.None;
                        ClientManager.Add(new Client(newTransport, mode, _certificate, _loggerFactory), _loggerFactory.CreateLogger(typeof(ClientManager)));
                    }
                    catch (SocketException)
                    {
                        // client or network may have terminated connection, no reason to log
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error accepting connection");
                    }
                    socket.BeginAccept(Accept, socket);
                }
            }
        }

        internal override void AllowConnections(bool allow)
        {
            lock (_lockObject)
            {
                // Asking for the current state again does nothing.
                if (allow == _connectionsAllowed) return;
                if (allow)
                {
                    // A disallow closes and nulls the socket, so a fresh one is bound here.
                    if (_socket == null)
                    {
                        CreateSocket();
                    }
                    _socket.Listen(_maxQueueSize);
                    _connectionsAllowed = true;
                    _socket.BeginAccept(Accept, _socket);
                }
                else
                {
                    // Clearing the flag before closing makes the accept callback that completes on
                    // close do nothing.
                    _connectionsAllowed = false;
                    _socket.Close();
                    _socket = null;
                }
            }
        }

        private void CreateSocket()
        {
            // IPv4 only; IPAddress.Parse needs a literal address, so a host name throws
            // FormatException and the half-made socket is closed before rethrowing.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                var endPoint = new System.Net.IPEndPoint(IPAddress.Parse(_host), _port);
                socket.Bind(endPoint);
                _socket = socket;
            }
            catch
            {
                socket.Close();
                throw;
            }
        }

        internal override void Initialize()
        {
            lock (_lockObject)
            {
                if (_securityMode == IPEndPointSecurityMode.Ssl)
                {
                    if (string.IsNullOrEmpty(_certificateName))
                    {
                        throw new ArgumentException("Certificate required");
                    }
                    // An empty certificate name or no matching certificate makes Initialize fail
                    // with ArgumentException.
                    var cert = LoadCertificate(_certificateName);
                    if (cert == null)
                    {
                        throw new ArgumentException("Certificate not found");
                    }
                    _certificate = cert;
                }
                CreateSocket();
            }
        }

        /// <summary>
        /// Searches the local machine store by friendly name; SingleOrDefault returns null when
        /// none match and throws when more than one does. The store is closed even if the search
        /// throws.
        /// </summary>
        private static X509Certificate LoadCertificate(string name)
        {
            var machineStore = new X509Store(StoreLocation.LocalMachine);
            machineStore.Open(OpenFlags.ReadOnly);
            try
            {
                return machineStore.Certificates.Cast<X509Certificate2>().SingleOrDefault(i => i.FriendlyName == name);
            }
            finally
            {
                machineStore.Close();
            }
        }

        internal override void Terminate() { }

        internal override string Address
        {
            // Formatted as host:port for the log lines.
            get { return $"{_host}:{_port}"; }
        }

        internal IPEndPoint(byte id, string host, int port, IPEndPointSecurityMode securityMode, string certificateName, ILoggerFactory loggerFactory)
            : base(id)
        {
            _host = host;
            _port = port;
            _securityMode = securityMode;
            _certificateName = certificateName;
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger<IPEndPoint>();
        }
    }
}
