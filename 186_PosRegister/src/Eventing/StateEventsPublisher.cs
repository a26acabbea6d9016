using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using InStore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Terminal;

namespace Pos.Register.Eventing
{
    /// <summary>
    /// Publishes the store's state updates to the in-store SignalR hub (140's service, through
    /// 116's InStoreHubClientInterface): each event or terminal status is broadcast to the hub's
    /// clients as JSON with its types (as the terminals' event controller reads an event broadcast
    /// through the hub), in the order published. While the hub cannot be reached they wait: the
    /// hub connection is retried in the background and Flush sends what waits once it is up;
    /// ForceFlush first waits for the connection.
    /// </summary>
    public class StateEventsPublisher : IStateEventsPublisher
    {
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
        private static readonly TimeSpan ForceFlushTimeout = TimeSpan.FromSeconds(30);
        private readonly IInStoreHubClientInterface _hub;
        private readonly ILogger<StateEventsPublisher> _logger;
        private readonly ConcurrentQueue<string> _pending = new ConcurrentQueue<string>();
        private readonly object _flushLock = new object();
        private Task _connecting;

        public StateEventsPublisher(IInStoreHubClientInterface hub, string hubUrl, ILogger<StateEventsPublisher> logger)
        {
            _hub = hub ?? throw new ArgumentNullException(nameof(hub));
            _logger = logger;
            _hub.InitializeHubConnection(hubUrl);
        }

        public bool HasPendingWork => !_pending.IsEmpty;

        public void ConnectedToServer() => Flush();

        public void DisconnectedFromServer() => _logger?.LogInformation($"Disconnected from the server; {_pending.Count} state updates wait for the hub.");

        public void Publish(EventBase stateEvent)
        {
            Enqueue(stateEvent);
            Flush();
        }

        public void Publish(IEnumerable<JournalEntry> journalEntries)
        {
            foreach (var entry in journalEntries)
            {
                Enqueue(entry.Event);
            }

            Flush();
        }

        public void Publish(TerminalStatusInfo terminalStatusInfo)
        {
            Enqueue(terminalStatusInfo);
            Flush();
        }

        public void Publish(IEnumerable<TerminalStatusInfo> terminalStatusInfos)
        {
            foreach (var terminalStatusInfo in terminalStatusInfos)
            {
                Enqueue(terminalStatusInfo);
            }

            Flush();
        }

        /// <summary>
        /// Broadcasts what waits, in order; false when the hub is not reached (what is left waits).
        /// </summary>
        public bool Flush()
        {
            lock (_flushLock)
            {
                _connecting = _connecting ?? Task.Run(() => _hub.ConnectToHubWithRetry());
                while (_pending.TryPeek(out var update))
                {
                    try
                    {
                        // Off the caller's context (the UI thread's would wait on itself).
                        if (!Task.Run(() => _hub.Broadcast(new HubReplyData(update))).GetAwaiter().GetResult())
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        _logger?.LogWarning(e, "State update not published to the hub.");
                        return false;
                    }

                    _pending.TryDequeue(out _);
                }

                return true;
            }
        }

        /// <summary>
        /// Connects to the hub again (waiting for it, at most ForceFlushTimeout) and flushes.
        /// </summary>
        public bool ForceFlush()
        {
            lock (_flushLock)
            {
                _connecting = Task.Run(() => _hub.ConnectToHubWithRetry());
            }

            _connecting.Wait(ForceFlushTimeout);
            return Flush();
        }

        private void Enqueue(object update) => _pending.Enqueue(JsonConvert.SerializeObject(update, SerializerSettings));
    }
}
