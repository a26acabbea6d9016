/*
 * Builds a reporting task from a batch of critical errors; retryCount is zero when omitted.
 */
using System.Collections.Generic;
using Syrator.InStore.Logging.ErrorReporting.Persistence;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IReportingTaskFactory
    {
        IReportingTask Create(List<CriticalError> error, int retryCount = 0);
    }
}
