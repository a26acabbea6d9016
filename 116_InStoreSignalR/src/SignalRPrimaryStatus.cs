/*
 * Two-state status; Offline is the default value, zero.
 */
namespace InStore.SignalR
{
    public enum SignalRPrimaryStatus
    {
        Offline,
        Online
    }
}
