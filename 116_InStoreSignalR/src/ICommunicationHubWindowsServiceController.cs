/*
 * Loads, starts and stops the Windows service hosting the hub, and reports its status.
 */
namespace InStore.SignalR
{
    public interface ICommunicationHubWindowsServiceController
    {
        bool IsServiceLoaded { get; }
        bool IsServiceRunning { get; }

        bool LoadService();
        bool Start();
        bool Stop();
    }
}
