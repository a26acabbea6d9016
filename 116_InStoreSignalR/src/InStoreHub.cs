/*
 * Relays requests and broadcasts between clients grouped as Primary, Secondary and Orb. ASP.NET
 * SignalR creates a hub object for each call, so group membership lives in a static
 * ConnectionMapping, and its "Primary" key decides whether the primary is online. SendRequest
 * sends a request to the Primary group under a new Guid and awaits a TaskCompletionSource kept in
 * a static dictionary. The primary answers through SendClientResponse, which completes that
 * source. Joins, removals and disconnects push the recomputed primary status to the Primary and
 * Secondary groups.
 */
using Syrator;
using InStore.SignalR.Exceptions;
using Microsoft.AspNet.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace InStore.SignalR
{
    public class InStoreHub : Hub<IInStoreHubClient>, IInStoreHub
    {
        private static readonly ConnectionMapping<string> _connections =
            new ConnectionMapping<string>();

        private readonly ILogger<InStoreHub> _logger;

        /// <summary>
        /// Holds pending requests keyed by request id, and SendRequest's finally block removes each
        /// entry once the request has been answered or has timed out.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, TaskCompletionSource<object>> ClientResponses =
            new ConcurrentDictionary<Guid, TaskCompletionSource<object>>();

        public InStoreHub(ILogger<InStoreHub> logger)
        {
            _logger = logger;
        }

        [AuthorizeInStoreHubClient]
        public void JoinGroup(HubRequestData request)
        {
            _logger.LogInformation($"Adding client to {request.Request} group");
            // The group name is the request object's string form. It goes into the SignalR group
            // and into the mapping, and only the mapping feeds GetPrimaryStatus.
            Groups.Add(Context.ConnectionId, request.Request.ToString());
            _connections.Add(request.Request.ToString(), Context.ConnectionId);

            _logger.LogDebug($"Sending latest hub connection status to clients. Primary status: {GetPrimaryStatus()}.");
            Clients.Group("Primary").OnGroupsUpdated(SendHubConnectionStatus());
            Clients.Group("Secondary").OnGroupsUpdated(SendHubConnectionStatus());
        }

        /// <summary>
        /// This method carries no authorize attribute, so it limits itself to the single group
        /// "Orb".
        /// </summary>
        public void JoinOrbGroup(HubRequestData request)
        {
            // Null-conditional access turns a null request or payload into a null name, which then
            // fails the check and is ignored.
            string groupName = request?.Request?.ToString();
            if (groupName != "Orb")
            {
                _logger.LogWarning($"{Context.ConnectionId} requested to join {groupName} group through the Orb group join; request ignored");
                return;
            }

            _logger.LogInformation($"Adding client to {request.Request} group");
            Groups.Add(Context.ConnectionId, groupName);
            _connections.Add(groupName, Context.ConnectionId);
            _logger.LogInformation($"{Context.ConnectionId} has been added to the Orb group for InStoreHub");
        }

        [AuthorizeInStoreHubClient]
        public void RemoveGroup(HubRequestData request)
        {
            _logger.LogInformation($"Removing client from {request.Request} group");
            Groups.Remove(Context.ConnectionId, request.Request.ToString());
            // This overload removes the connection id from every key in the mapping, not only from
            // the requested group.
            _connections.Remove(Context.ConnectionId);

            _logger.LogDebug($"Sending latest hub connection status to clients. Primary status: {GetPrimaryStatus()}.");
            Clients.Group("Primary").OnGroupsUpdated(SendHubConnectionStatus());
            Clients.Group("Secondary").OnGroupsUpdated(SendHubConnectionStatus());
        }

        [AuthorizeInStoreHubClient]
        public void Broadcast(HubReplyData reply)
        {
            _logger.LogDebug("Hub broadcasting to all clients: '" + reply.Reply + "'");
            // Broadcasts reach only Primary and Secondary, while Orb clients get messages through
            // BroadcastToOrb.
            Clients.Group("Primary").OnBroadcastReceived(reply);
            Clients.Group("Secondary").OnBroadcastReceived(reply);
        }

        [AuthorizeInStoreHubClient]
        public void BroadcastToOrb(HubReplyData reply)
        {
            _logger.LogInformation("Hub broadcasting to all ORB clients: '" + reply.Reply + "'");
            Clients.Group("Orb").OnOrbBroadcastReceived(reply);
        }

        [AuthorizeInStoreHubClient]
        public void SendClientResponse(Guid requestId, HubReplyData reply)
        {
            // An unknown id is logged and its reply is dropped. This happens, for example, when
            // the SendRequest that created the id has already timed out and removed it.
            if (ClientResponses.TryGetValue(requestId, out TaskCompletionSource<object> tcs))
            {
                _logger.LogDebug("Hub relaying Primary response to requester: '" + reply.Reply + "'");
                // TrySetResult turns a second reply for the same id into a no-op instead of an
                // exception.
                tcs.TrySetResult(reply);
            }
            else
            {
                _logger.LogError("Error relaying Primary response");
            }
        }

        [AuthorizeInStoreHubClient]
        public async Task<HubReplyData> SendRequest(HubRequestData request)
        {
            _logger.LogDebug($"Hub received request: '{request.Request}'");

            // With no connection mapped under "Primary", the caller gets a reply whose Error holds
            // a serialized PrimaryNotConnectedException rather than a thrown exception.
            if (GetPrimaryStatus() == SignalRPrimaryStatus.Offline)
            {
                _logger.LogDebug($"Hub received request: '{request.Request}' but primary is offline");
                // TypeNameHandling.All writes the .NET type name into the JSON, so a client that
                // deserializes with the same setting can rebuild the exception type.
                var serializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
                var replyDataWithException = new HubReplyData();
                var requestException = new PrimaryNotConnectedException();
                replyDataWithException.AddError(JsonConvert.SerializeObject(requestException, serializerSettings));
                return replyDataWithException;
            }

            var tcs = new TaskCompletionSource<object>();
            Guid requestId = Guid.NewGuid();

            // The completion source is registered before the request goes out, so a fast reply
            // from the primary can find it.
            ClientResponses.TryAdd(requestId, tcs);

            Clients.Group("Primary").OnSendRequest(requestId, request);

            try
            {
                int timeout = 60000;

                Task<object> task = tcs.Task;
                // Waits at most 60000 ms, which is one minute. Whichever task finishes first
                // decides the outcome.
                if (await Task.WhenAny(task, Task.Delay(timeout)) == task)
                {
                    _logger.LogDebug($"Request {requestId} completed");
                    // SendClientResponse only ever sets a HubReplyData, which is why this cast
                    // holds.
                    return (HubReplyData)await task;
                }
                else
                {
                    _logger.LogError($"Request {requestId} has timed out");
                    var serializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
                    var replyDataWithException = new HubReplyData();
                    var requestException = new HubRequestTimeoutException();
                    replyDataWithException.AddError(JsonConvert.SerializeObject(requestException, serializerSettings));
                    return replyDataWithException;
                }
            }
            finally
            {
                // This runs on both completion and timeout, so settled requests do not stay in the
                // dictionary.
                ClientResponses.TryRemove(requestId, out tcs);
            }
        }

        public override Task OnConnected()
        {
            _logger.LogInformation("Client connected.");

            _logger.LogDebug($"Sending latest hub connection status to client. Primary status: {GetPrimaryStatus()}.");
            // Only the new connection receives the status here, and groups are told when it joins
            // one.
            Clients.Client(Context.ConnectionId).OnClientConnected(SendHubConnectionStatus());
            return base.OnConnected();
        }

        public override Task OnReconnected()
        {
            _logger.LogInformation("Client reconnected.");
            return base.OnReconnected();
        }

        public override Task OnDisconnected(bool stopCalled)
        {
            _logger.LogInformation("Client disconnected.");
            string groupname = string.Empty;
            // Finds the first group that lists this connection. If none does, groupname stays
            // empty and Remove finds nothing to do unless a group with an empty name exists.
            foreach (var item in _connections.Connections.Keys)
            {
                if (_connections.Connections[item].Contains(Context.ConnectionId))
                {
                    groupname = item;
                    break;
                }
            }
            _connections.Remove(groupname, Context.ConnectionId);

            _logger.LogDebug($"Sending latest hub connection status to clients. Primary status: {GetPrimaryStatus()}.");
            // The status is computed after the removal. So when the last primary connection
            // disconnects, both groups are told Offline.
            Clients.Group("Primary").OnClientDisconnected(SendHubConnectionStatus());
            Clients.Group("Secondary").OnClientDisconnected(SendHubConnectionStatus());

            return base.OnDisconnected(stopCalled);
        }

        private SignalRPrimaryStatus GetPrimaryStatus()
        {
            // The primary counts as online while at least one connection is mapped under
            // "Primary", because empty sets are removed together with their key.
            if (!_connections.Connections.ContainsKey("Primary"))
                return SignalRPrimaryStatus.Offline;

            return SignalRPrimaryStatus.Online;
        }

        private HubConnectionStatus SendHubConnectionStatus()
        {
            return new HubConnectionStatus(GetPrimaryStatus());
        }
    }
}
