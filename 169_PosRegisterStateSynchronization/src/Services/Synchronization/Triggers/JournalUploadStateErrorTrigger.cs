/*
 * Starts a journal upload through the base trigger's Execute when a caller reports a local state
 * error. It subscribes to nothing and acts only when ProcessStateError is called.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;

namespace Pos.Register.StateSynchronization.Services.Synchronization.Triggers
{
    /// <summary>
    /// Queues a journal upload when local state reports an error.
    /// </summary>
    public class JournalUploadStateErrorTrigger : JournalUploadTrigger, IJournalUploadStateErrorTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;

        public JournalUploadStateErrorTrigger(ILogger<IJournalUploadTrigger> logger, IJobProducerConsumer<JournalUploadJob> producerConsumer, IStateSynchronizationClient stateSynchronizationClient)
            : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
        }

        public void ProcessStateError()
        {
            // Logged as critical, unlike the information-level messages of the other triggers,
            // before the upload is requested.
            _logger.LogCritical("Triggering journal upload as a result of a state error.");
            Execute("Attempting to update ISFS journal entries as a result of a state error.");
        }
    }
}
