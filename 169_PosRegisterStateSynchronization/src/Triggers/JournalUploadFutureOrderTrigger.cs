/*
 * Starts a journal upload whenever the shared PosWindowsClient reports a processed event of one of
 * five future-order types. The constructor subscribes to EventProcessed, and
 * MonitorFutureOrderEvents can be called again later without adding a second subscription. Dispose
 * removes the subscription before the base class disposes.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Register.StateSynchronization.Triggers
{
    public class JournalUploadFutureOrderTrigger : JournalUploadTrigger, IJournalUploadFutureOrderTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;
        /// <summary>
        /// Reads the singleton on every access, so subscribing and unsubscribing act on whichever
        /// instance is current at that moment.
        /// </summary>
        private PosWindowsClient _posWindowsClient => PosWindowsClient.Instance;

        public JournalUploadFutureOrderTrigger(ILogger<IJournalUploadTrigger> logger, ITriggerProducerConsumer producerConsumer, IStateSynchronizationClient stateSynchronizationClient) : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;

            MonitorFutureOrderEvents();
        }

        public void MonitorFutureOrderEvents()
        {
            AttachStateEvent();
            _logger.LogInformation("Started listening to state events");
        }

        private bool IsFutureOrderEvent(EventBase @event)
        {
            return @event is ProcessFutureDateOrderEvent ||
                   @event is CancelFutureOrderEvent ||
                   @event is AcceptFutureOrderEvent ||
                   @event is SetFutureOrderEvent ||
                   @event is UpdateFutureOrderEvent;
        }

        private void AttachStateEvent()
        {
            // Removing before adding leaves this instance subscribed exactly once. Removing an
            // absent handler does nothing, and a present one is removed and then added back.
            _posWindowsClient.EventProcessed -= OnStateEventProcessed;
            _posWindowsClient.EventProcessed += OnStateEventProcessed;
        }

        public void OnStateEventProcessed(object sender, PosEventArgs args)
        {
            // Exceptions are caught and logged here, so they do not propagate back into the client
            // that raised EventProcessed.
            try
            {
                if (!IsFutureOrderEvent(args.EventData)) return;

                Log("Triggering journal upload as a result of an online order.");

                Execute("Attempting to update ISFS journal entries as a result of an online order.");
            }
            catch (Exception e)
            {
                Log("An error occurred while sending future date order journal to ISFS", e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _posWindowsClient.EventProcessed -= OnStateEventProcessed;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// With no exception the message is logged as information; with one it is logged as an
        /// error.
        /// </summary>
        private void Log(string message, Exception exception = null)
        {
            if (exception == null)
            {
                _logger.LogInformation(message);

                return;
            }

            _logger.LogError(message, exception);
        }
    }
}
