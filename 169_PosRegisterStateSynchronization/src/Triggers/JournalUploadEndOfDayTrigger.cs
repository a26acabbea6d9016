/*
 * Journal upload trigger for end of day: ExecuteNow calls StopConsumingJobs and then hands off to
 * the base ExecuteNow.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;

namespace Pos.Register.StateSynchronization.Triggers
{
    public class JournalUploadEndOfDayTrigger : JournalUploadTrigger, IJournalUploadEndOfDayTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;

        public JournalUploadEndOfDayTrigger(ILogger<IJournalUploadTrigger> logger, ITriggerProducerConsumer producerConsumer, IStateSynchronizationClient stateSynchronizationClient) : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
        }

        /// <summary>
        /// Any logMessage argument is ignored; the base call always receives the fixed end-of-day
        /// message.
        /// </summary>
        public override void ExecuteNow(string logMessage = "")
        {
            StopConsumingJobs();

            _logger.LogInformation("Triggering journal upload as a result of End Of Day.");

            base.ExecuteNow("Attempting to update ISFS journal entries as a result of End of Day.");
        }
    }
}
