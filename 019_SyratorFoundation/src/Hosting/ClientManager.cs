/*
 * Keeps the process-wide registry of connected clients keyed by client id and drives their
 * lifecycle. Add registers a new client and starts it receiving, Disconnect tears one down, and
 * DisconnectAll and Terminate clear everything at shutdown. The inactivity check is enabled when
 * the registry goes from empty to one client and disabled when it becomes empty again. Received
 * messages go straight to MessageRouter, and an invalid message disconnects its sender for a
 * protocol violation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Hosting
{
    public static class ClientManager
    {
        /// <summary>
        /// Guarded by _clientsLock; code outside the lock only sees copies through Clients.
        /// </summary>
        private static readonly Dictionary<Guid, IClient> _clients = new Dictionary<Guid, IClient>();

        private static readonly object _clientsLock = new object();

        private static readonly InactivityManager _inactivityCheck = new InactivityManager();

        private static System.Threading.Timer _disconnectTimer;

        /// <summary>
        /// status
        /// </summary>
        public static List<IClient> Clients
        {
            // Returns a copy, so callers such as the inactivity scan can iterate and disconnect
            // clients without holding the lock or modifying the collection they are enumerating.
            get
            {
                List<IClient> clients;
                lock (_clientsLock)
                {
                    clients = new List<IClient>(_clients.Values);
                }

                return clients;
            }
        }

        internal static void Add(IClient client, ILogger logger)
        {
            lock (_clientsLock)
            {
                // Dictionary.Add throws on a duplicate id, so the same client cannot be registered
                // twice.
                _clients.Add(client.Id, client);
                // A count of one means the registry was empty before this add, which is when the
                // inactivity timer must start.
                if (_clients.Count == 1)
                {
                    _inactivityCheck.Enable();
                }
            }

            // Receiving starts only after the client is registered, so any message or disconnect
            // it reports finds it in the registry.
            client.Receive(false);
            logger.LogInformation("Client " + client.Name + " connected");
        }

        /// <summary>
        /// An id that is not in the registry is ignored.
        /// </summary>
        internal static void Disconnect(Guid clientId, ClientDisconnectReason reason, ILogger logger)
        {
            IClient client;
            lock (_clientsLock)
            {
                _clients.TryGetValue(clientId, out client);
            }

            if (client != null)
            {
                Disconnect(client, reason, logger);
            }
        }

        /// <summary>
        /// Every step is skipped once IsDisconnected is true; EndSession sets that flag first, so a
        /// repeated call for the same client does nothing.
        /// </summary>
        internal static void Disconnect(IClient client, ClientDisconnectReason reason, ILogger logger)
        {
            if (!client.IsDisconnected)
            {
                client.EndSession();
                client.Terminate();
                SubscriptionManager.Remove(client);
                HostService.Instance.ReportClientDisconnected(client);
                lock (_clientsLock)
                {
                    // Remove returns false when DisconnectAll already cleared the entry, and the
                    // inactivity timer is then left as it is.
                    if (_clients.Remove(client.Id))
                    {
                        // Shutdown of inactivity manager when last client is removed
                        if (_clients.Count == 0) _inactivityCheck.Disable();
                    }
                }

                string result;
                switch (reason)
                {
                    case ClientDisconnectReason.Disconnected:
                        result = string.Empty;
                        break;
                    case ClientDisconnectReason.Protocol:
                        result = " due to protocol violation";
                        break;
                    case ClientDisconnectReason.Stale:
                        result = " due to inactivity";
                        break;
                    default:
                        // An unknown reason yields null, which the interpolated string renders as
                        // nothing; Stale, for example, logs "Client name disconnected due to
                        // inactivity.".
                        result = null;
                        break;
                }
                logger.LogInformation($"Client {client.Name} disconnected{result}.");
            }
        }

        /// <summary>
        /// Closes each transport and empties the registry without calling EndSession or
        /// SubscriptionManager.Remove. Terminate calls this while already holding _clientsLock,
        /// which works because C# locks are re-entrant.
        /// </summary>
        internal static void DisconnectAll()
        {
            lock (_clientsLock)
            {
                if (_clients.Values.Count <= 0) return;

                foreach (var client in _clients.Values)
                {
                    client.Terminate();
                }

                _clients.Clear();
                _inactivityCheck.Disable();
            }
        }

        /// <summary>
        /// A zero factor leaves the inactivity manager uninitialized, so its interval and factor
        /// stay zero and it never starts.
        /// </summary>
        internal static void Initialize(HostClientSettings settings, ILoggerFactory loggerFactory)
        {
            if (settings.InactivityDisconnectFactor != 0)
            {
                _inactivityCheck.Initialize(settings.InactivityCheckInterval, settings.InactivityDisconnectFactor, loggerFactory);
            }
        }

        /// <summary>
        /// Logs the reason and the details, with null details written as empty text, then
        /// disconnects the client with reason Protocol.
        /// </summary>
        internal static void InvalidMessage(Client client, InvalidMessageReason reason, object details, ILogger logger)
        {
            var message =
                $"Invalid message received from client {client.Name}:  {reason.ToString()} - {(details == null ? string.Empty : details.ToString())}";
            logger.LogError(message);
            Disconnect(client, ClientDisconnectReason.Protocol, logger);
        }

        internal static void Received(Message message)
        {
            MessageRouter.Route(message);
        }

        internal static bool SendAsync(Client client, Message message)
        {
            return client.SendAsync(message);
        }

        /// <summary>
        /// Shuts down in order: disconnect all clients, dispose the inactivity timer, then dispose
        /// _disconnectTimer if one exists.
        /// </summary>
        internal static void Terminate()
        {
            lock (_clientsLock)
            {
                DisconnectAll();
                _inactivityCheck.Terminate();
                if (_disconnectTimer != null)
                {
                    _disconnectTimer.Dispose();
                    _disconnectTimer = null;
                }
            }
        }
    }
}
