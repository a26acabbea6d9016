/*
 * Sends one batch of error texts to the remote client and, when the client reports success,
 * deletes each sent row from the local store by id. Completion is set to true once the attempt
 * finishes without an exception, whether or not the client accepted the batch, and to false when
 * an exception is caught; ExecuteAsync itself does not rethrow.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public class ReportingTask : IReportingTask
    {
        private readonly ICriticalErrorRepository _criticalErrorRepository;
        private readonly ILogger<ReportingTask> _logger;
        private readonly IRemoteErrorReportingClient _remoteErrorReportingClient;

        public List<CriticalError> Errors { get; }

        public int RetryCount { get; }

        public Guid TaskId { get; private set; }
        public TaskCompletionSource<bool> Completion { get; }

        public ReportingTask(
            List<CriticalError> errors,
            int retryCount,
            ICriticalErrorRepository criticalErrorRepository,
            IRemoteErrorReportingClient remoteErrorReportingClient,
            ILogger<ReportingTask> logger)
        {
            Errors = errors ?? throw new ArgumentNullException(nameof(errors));
            RetryCount = retryCount;
            // Each task, including one rebuilt from the same errors for a retry, gets a fresh id
            // used only in log messages.
            TaskId = Guid.NewGuid();
            Completion = new TaskCompletionSource<bool>();

            _criticalErrorRepository = criticalErrorRepository ?? throw new ArgumentNullException(nameof(criticalErrorRepository));
            _remoteErrorReportingClient = remoteErrorReportingClient ?? throw new ArgumentNullException(nameof(remoteErrorReportingClient));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task ExecuteAsync()
        {
            try
            {
                var errorStrings = Errors.Select(i => i.Error).ToList();
                var result = _remoteErrorReportingClient.ReportCriticalErrors(errorStrings);
                if (result)
                {
                    _logger.LogInformation($"ErrorReporting taskId: {TaskId} - Error batch reported successfully.");

                    // Rows are deleted one at a time; if a delete throws, earlier rows are already
                    // gone, the rest stay for the monitor to read again, and the completion
                    // becomes false.
                    foreach (var error in Errors)
                    {
                        await _criticalErrorRepository.DeleteAsync(error.Id).ConfigureAwait(false);
                    }
                    _logger.LogInformation($"ErrorReporting taskId: {TaskId} - Error batch deleted from local persistence.");
                }
                else
                {
                    // A false result leaves the rows stored, so the monitor reads them again in a
                    // later cycle.
                    _logger.LogError("Error reporting failed.");
                }
                Completion.SetResult(true);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Error reporting failed.");
                Completion.SetResult(false);
            }
        }
    }
}
