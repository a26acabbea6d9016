/*
 * Declares one asynchronous entry point that accepts a single error string for reporting.
 */
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IErrorReportingService
    {
        Task ReportCriticalErrorAsync(string error);
    }
}
