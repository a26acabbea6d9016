/*
 * Kinds of connection event carried by ComHubEventArgs through ConnectionStatusChanged.
 */
namespace InStore.SignalR
{
    public enum HubUpdateTypes
    {
        Reconnected,
        StateChanged,
        Reconnecting,
        Closed,
        Error,
        Received,
        ConnectionSlow,
        Information,
        ConnectionClosed,
    }
}
