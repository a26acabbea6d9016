/*
 * Process-wide settings: the location id used in client tokens and the hub's service name.
 */
namespace InStore.SignalR
{
    public static class HubConfigurationValues
    {
        public static string LocationId { get; set; }

        public const string HubWindowsServiceName = "SyratorTerminalCommunicationHubService";
    }
}
