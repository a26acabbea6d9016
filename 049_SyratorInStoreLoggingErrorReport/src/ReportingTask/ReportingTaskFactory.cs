/*
 * Creates ReportingTask instances wired to the repository and remote client, giving each task its
 * own logger from the logger factory. The monitor uses it for each new batch, and the queue uses
 * it to rebuild a failed task with a higher retry count.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public class ReportingTaskFactory : IReportingTaskFactory
    {
        private readonly ICriticalErrorRepository _criticalErrorRepository;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IRemoteErrorReportingClient _remoteErrorReportingClient;

        public ReportingTaskFactory(
            ICriticalErrorRepository criticalErrorRepository,
            IRemoteErrorReportingClient remoteErrorReportingClient,
            ILoggerFactory loggerFactory)
        {
            _criticalErrorRepository = criticalErrorRepository ?? throw new ArgumentNullException(nameof(criticalErrorRepository));
            _remoteErrorReportingClient = remoteErrorReportingClient ?? throw new ArgumentNullException(nameof(remoteErrorReportingClient));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        public IReportingTask Create(List<CriticalError> error, int retryCount = 0)
        {
            // The error list is passed through as is, so a task built for a retry shares the same
            // list instance with the task it replaces.
            return new ReportingTask(error, retryCount, _criticalErrorRepository, _remoteErrorReportingClient, _loggerFactory.CreateLogger<ReportingTask>());
        }
    }
}
