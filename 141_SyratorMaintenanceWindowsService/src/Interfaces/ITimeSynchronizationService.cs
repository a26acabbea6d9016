/*
 * Start and stop contract for listening for time synchronization.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface ITimeSynchronizationService
    {
        void StartListening();
        void StopListening();
    }
}
