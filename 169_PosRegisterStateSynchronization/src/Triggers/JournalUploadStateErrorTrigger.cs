/*
 * Journal upload trigger for state errors: ProcessStateError logs at critical level and requests
 * an upload through the base Execute with a state-error message.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;

namespace Pos.Register.StateSynchronization.Triggers
{
    public class JournalUploadStateErrorTrigger : JournalUploadTrigger, IJournalUploadStateErrorTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;

        public JournalUploadStateErrorTrigger(ILogger<IJournalUploadTrigger> logger, ITriggerProducerConsumer producerConsumer, IStateSynchronizationClient stateSynchronizationClient): base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
        }

        /// <summary>
        /// Has no guard, so every call requests another upload.
        /// </summary>
        public void ProcessStateError()
        {
            _logger.LogCritical("Triggering journal upload as a result of a state error.");

            Execute("Attempting to update ISFS journal entries as a result of a state error.");
        }
    }
}
