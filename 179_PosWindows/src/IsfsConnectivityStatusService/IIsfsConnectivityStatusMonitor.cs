/*
 * Declares a connectivity status monitor controlled only by Start and Stop.
 */
namespace Pos.Windows.IsfsConnectivityStatusService
{
    public interface IIsfsConnectivityStatusMonitor
    {
        void Start();
        void Stop();
    }
}
