/*
 * One batch of stored errors to report, with its retry count, an id for logging and a completion
 * that callers wait on.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public interface IReportingTask
    {
        List<CriticalError> Errors { get; }
        int RetryCount { get; }
        Guid TaskId { get; }
        TaskCompletionSource<bool> Completion { get; }

        Task ExecuteAsync();
    }
}
