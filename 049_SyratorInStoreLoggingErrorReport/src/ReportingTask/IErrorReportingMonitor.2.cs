/*
 * Declares start and stop control for error-reporting monitoring, plus a running flag.
 */
namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IErrorReportingMonitor
    {
        void Start();
        void Stop();
        bool IsRunning { get; }
    }
}
