/*
 * Shared Start and Stop contract for timed services.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface ITimedService
    {
        void Start();

        void Stop();
    }
}
