/*
 * Abstract base for terminal hub clients that implements IInStoreHubClient with every handler left
 * abstract, so each subclass supplies its own broadcast, connection, group and request handling.
 */
using InStore.SignalR;
using System;

namespace Pos.Windows.SignalR
{
   //Used to have basic implementation of the TerminalSignalRClient
   public abstract class TerminalSignalRClient: IInStoreHubClient
   {
      public abstract void OnBroadcastReceived(HubReplyData replyData);
      public abstract void OnOrbBroadcastReceived(HubReplyData replyData);
      public abstract void OnClientConnected(HubConnectionStatus status);
      public abstract void OnClientDisconnected(HubConnectionStatus status);
      public abstract void OnGroupsUpdated(HubConnectionStatus status);
      public abstract void OnSendRequest(Guid requestId, HubRequestData request);
   }
}
