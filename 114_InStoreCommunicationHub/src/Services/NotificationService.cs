/*
 * Keeps server-sent-event subscribers grouped by event type and pushes messages to them. AddClient
 * stores an open HTTP response under a client id obtained from the identification service.
 * SendNotification takes either an MQTT-style topic or an event type and writes an SSE data frame
 * to each subscriber. Clients whose request was aborted are dropped after the loop, and
 * RemoveClient deletes an event type's inner map once it is empty.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InStore.CommunicationHub.Services
{
    public class NotificationService : INotificationService
    {
        private readonly IClientIdentificationService _clientIdentificationService;
        /// <summary>
        /// Outer key is the event type; the inner map goes from client id to that client's
        /// still-open response stream.
        /// </summary>
        private readonly ConcurrentDictionary<ServerEventType, ConcurrentDictionary<Guid, HttpResponse>> _subscriptions = new();
        private readonly ILogger<NotificationService> _logger;

        public NotificationService(IClientIdentificationService clientIdentificationService, ILogger<NotificationService> logger)
        {
            _clientIdentificationService = clientIdentificationService;
            _logger = logger;
        }

        public Guid AddClient(ServerEventType eventType, HttpResponse response)
        {
            var clientId = _clientIdentificationService.GetOrCreateClientId(response.HttpContext);
            var clients = _subscriptions.GetOrAdd(eventType, new ConcurrentDictionary<Guid, HttpResponse>());
            // Indexer assignment replaces any response already stored under the same id instead of
            // failing.
            clients[clientId] = response;
            return clientId;
        }

        public void RemoveClient(ServerEventType eventType, Guid clientId)
        {
            if (_subscriptions.TryGetValue(eventType, out var clients))
            {
                clients.TryRemove(clientId, out _);
                // Dropping the emptied inner map lets SendNotification return early for event
                // types that have no subscribers left.
                if (clients.IsEmpty)
                {
                    _subscriptions.TryRemove(eventType, out _);
                }
            }
        }

        public async Task SendNotification(string topic, string message)
        {
            // Convert the topic to an event type
            var eventTypeString = topic.Replace("Api/Service/Notifications/", string.Empty, StringComparison.OrdinalIgnoreCase);
            // Example: the topic "Api/Service/Notifications/StartCustomerSession" becomes
            // "StartCustomerSession" and parses, ignoring case, to that enum value. Removing the
            // prefix also ignores case. A name that is not in the enum is only logged as a
            // warning.
            if (Enum.TryParse(eventTypeString, true, out ServerEventType type))
            {
                await SendNotification(type, message);
            }
            else
            {
                _logger.LogWarning($"Invalid event type: {eventTypeString}");
            }
        }

        public async Task SendNotification(ServerEventType eventType, string message)
        {
            if (!_subscriptions.TryGetValue(eventType, out var clients))
            {
                return;
            }

            var content = string.Empty;        
            // Only StartCustomerSession carries the message payload; every other event type sends
            // an empty data frame, which acts as a bare signal.
            if(eventType == ServerEventType.StartCustomerSession)
                content = message;

             // Aborted clients are collected here and removed after the loop instead of while
             // iterating over the subscribers.
             var disconnectedClients = new List<Guid>();
            foreach (var client in clients)
            {
                if (client.Value.HttpContext.RequestAborted.IsCancellationRequested)
                {
                    disconnectedClients.Add(client.Key);
                }
                else
                {
                    // A "data:" line followed by a blank line forms one server-sent event; the
                    // flush pushes it to the client at once rather than leaving it in the buffer.
                    await client.Value.WriteAsync($"data: {content}\n\n");
                    await client.Value.Body.FlushAsync();
                }
            }

            // Remove disconnected clients
            foreach (var clientId in disconnectedClients)
            {
                RemoveClient(eventType, clientId);
            }
        }
    }
}
