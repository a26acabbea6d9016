/*
 * Start and stop contract for monitoring the terminal programs.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface ITerminalMonitoringService
    {
        void StartTerminalMonitoring();
        void StopTerminalMonitoring();
    }
}
