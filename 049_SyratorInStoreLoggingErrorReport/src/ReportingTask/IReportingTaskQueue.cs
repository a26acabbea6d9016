/*
 * Accepts reporting tasks for execution between Start and Stop, returning each task's completion.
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
