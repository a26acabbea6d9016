/*
 * Accepts a critical error text and only writes it to the local store; the monitor later reads it
 * from there and reports it.
 */
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using System;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.ReportingTask
{
    public class ErrorReportingService : IErrorReportingService
    {
        private readonly ICriticalErrorRepository _criticalErrorRepository;

        public ErrorReportingService(ICriticalErrorRepository criticalErrorRepository)
        {
            _criticalErrorRepository = criticalErrorRepository ?? throw new ArgumentNullException(nameof(criticalErrorRepository));
        }

        public async Task ReportCriticalErrorAsync(string error)
        {
            // The new row id is discarded, so callers get no id back.
            await _criticalErrorRepository.CreateAsync(error).ConfigureAwait(false);
        }
    }
}
