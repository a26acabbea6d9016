/*
 * Server hub methods. The client proxy calls them by name: JoinOrbGroup, JoinGroup, RemoveGroup,
 * SendRequest, SendClientResponse, Broadcast and BroadcastToOrb.
 */
using System;
using System.Threading.Tasks;

namespace InStore.SignalR
{
    public interface IInStoreHub
    {
        void Broadcast(HubReplyData reply);
        void BroadcastToOrb(HubReplyData reply);
        void JoinOrbGroup(HubRequestData request);
        void JoinGroup(HubRequestData request);
        void RemoveGroup(HubRequestData request);
        void SendClientResponse(Guid requestId, HubReplyData reply);

        Task<HubReplyData> SendRequest(HubRequestData request);
    }
}
