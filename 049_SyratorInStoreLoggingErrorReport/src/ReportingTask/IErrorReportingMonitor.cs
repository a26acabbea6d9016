/*
 * Start/stop control and running state for the background error reporting loop.
 */
namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IErrorReportingMonitor
    {
        bool IsRunning { get; }
        void Start();
        void Stop();
    }

}
