/*
 * Callbacks the hub pushes to clients. A request from OnSendRequest carries a requestId that the
 * matching SendClientResponse echoes back.
 */
using System;

namespace InStore.SignalR
{
    public interface IInStoreHubClient
    {
        void OnBroadcastReceived(HubReplyData replyData);
        void OnOrbBroadcastReceived(HubReplyData replyData);
        void OnClientDisconnected(HubConnectionStatus status);
        void OnClientConnected(HubConnectionStatus status);
        void OnGroupsUpdated(HubConnectionStatus status);
        void OnSendRequest(Guid requestId, HubRequestData request);
    }
}
