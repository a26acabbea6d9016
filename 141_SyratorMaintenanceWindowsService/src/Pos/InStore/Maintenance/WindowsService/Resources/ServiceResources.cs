/*
 * Holds the fixed texts for the service name and for the prompt shown while the service runs in a
 * console.
 */
namespace Pos.InStore.Maintenance.WindowsService.Resources
{
    /// <summary>
    /// Texts the service shows.
    /// </summary>
    internal static class ServiceResources
    {
        public const string ServiceName = "Syrator Maintenance Service";
        public const string ConsoleExitMessage = "Syrator Maintenance Service is running. Press Enter to stop.";
    }
}
