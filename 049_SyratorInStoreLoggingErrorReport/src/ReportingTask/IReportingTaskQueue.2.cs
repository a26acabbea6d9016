/*
 * Declares a startable queue that accepts tasks and returns a completion source for each enqueued
 * task.
 */
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IReportingTaskQueue
    {
        TaskCompletionSource<bool> Enqueue(IReportingTask reportingTask);
        void Start();
        void Stop();
    }
}
