/*
 * Event data for hub updates, where the constructor always sets the update type and the state
 * change, message and error stay null unless assigned.
 */
using Microsoft.AspNet.SignalR.Client;
using System;

namespace InStore.SignalR
{
    public class ComHubEventArgs : EventArgs
    {
        public HubUpdateTypes UpdateType { get; set; }

        public StateChange StateChange { get; set; }

        public string Message { get; set; }

        public Exception Error { get; set; }

        public ComHubEventArgs(HubUpdateTypes updateType)
        {
            UpdateType = updateType;
        }
    }
}
