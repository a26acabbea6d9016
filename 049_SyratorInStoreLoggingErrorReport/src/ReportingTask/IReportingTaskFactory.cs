/*
 * Builds a reporting task for a list of errors, starting at retry count 0 unless one is given.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using System.Collections.Generic;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IReportingTaskFactory
    {
        IReportingTask Create(List<CriticalError> error, int retryCount = 0);
    }
}
