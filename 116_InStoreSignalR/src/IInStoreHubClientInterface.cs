/*
 * Client-side hub contract. Call InitializeHubConnection with a URL, then ConnectToHubWithRetry.
 * After that, join or leave groups, broadcast, or send requests. Connection events reach callers
 * only through ConnectionStatusChanged.
 */
using System;
using Microsoft.AspNet.SignalR.Client;
using System.Threading.Tasks;

namespace InStore.SignalR
{
    public interface IInStoreHubClientInterface
    {
        event EventHandler<ComHubEventArgs> ConnectionStatusChanged;

        Task<bool> Broadcast(HubReplyData reply);
        Task<bool> BroadcastToOrb(HubReplyData reply);
        Task ConnectToHubWithRetry();
        bool DisconnectFromHub();
        IHubProxy InitializeHubConnection(string hubUrl);
        Task<bool> JoinPrimaryGroup();
        Task<bool> JoinSecondaryGroup();
        Task<bool> JoinOrbGroup();
        Task<bool> RemoveFromPrimaryGroup();
        Task<bool> RemoveFromSecondaryGroup();
        void SendClientResponse(Guid requestId, HubReplyData reply);
        Task<HubReplyData> SendRequest(HubRequestData request);
    }
}
