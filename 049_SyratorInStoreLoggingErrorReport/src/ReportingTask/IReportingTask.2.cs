/*
 * Declares a unit of work that holds a batch of critical errors, an id and a retry count, with a
 * completion source callers can await.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.InStore.Logging.ErrorReporting.Persistence;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IReportingTask
    {
        TaskCompletionSource<bool> Completion { get; }
        Guid TaskId { get; }
        List<CriticalError> Errors { get; }
        Task ExecuteAsync();
        int RetryCount { get; }
    }
}
