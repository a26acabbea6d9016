/*
 * End-of-day upload trigger: it calls StopConsumingJobs, logs the cause, and then runs the base
 * class's immediate upload with a fixed end-of-day message.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;

namespace Pos.Register.StateSynchronization.Services.Synchronization.Triggers
{
    public class JournalUploadEndOfDayTrigger : JournalUploadTrigger, IJournalUploadEndOfDayTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;

        public JournalUploadEndOfDayTrigger(ILogger<IJournalUploadTrigger> logger, IJobProducerConsumer<JournalUploadJob> producerConsumer, IStateSynchronizationClient stateSynchronizationClient)
            :base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
        }

        /// <summary>
        /// The logMessage argument is not used; the base call always receives the end-of-day text.
        /// </summary>
        public override void ExecuteNow(string logMessage = "")
        {
            StopConsumingJobs();

            _logger.LogInformation("Triggering journal upload as a result of End Of Day.");

            base.ExecuteNow("Attempting to update ISFS journal entries as a result of End of Day.");
        }

    }
}
