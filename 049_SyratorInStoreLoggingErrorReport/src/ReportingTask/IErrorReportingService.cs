/*
 * Entry point for recording a critical error text for later reporting.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IErrorReportingService
    {
        Task ReportCriticalErrorAsync(string error);
    }
}
