/*
 * Starts a journal upload whenever the POS client processes a future-date order event.
 * MonitorFutureOrderEvents subscribes to the client singleton's EventProcessed event, and
 * PauseMonitoring unsubscribes. The handler skips every event except the five future order types
 * and hands the rest to the base class's Execute. Dispose also unsubscribes, so the singleton
 * stops calling a disposed trigger.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Register.StateSynchronization.Services.Synchronization.Triggers
{
    /// <summary>
    /// Queues a journal upload for each future order event the register processes while
    /// monitoring.
    /// </summary>
    public class JournalUploadFutureOrderTrigger : JournalUploadTrigger, IJournalUploadFutureOrderTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;

        public JournalUploadFutureOrderTrigger(ILogger<IJournalUploadTrigger> logger, IJobProducerConsumer<JournalUploadJob> producerConsumer, IStateSynchronizationClient stateSynchronizationClient)
            : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
        }

        public void MonitorFutureOrderEvents()
        {
            // Removed first, so that starting twice keeps one subscription.
            PosWindowsClient.Instance.EventProcessed -= OnStateEventProcessed;
            PosWindowsClient.Instance.EventProcessed += OnStateEventProcessed;
            _logger.LogInformation("Started listening to state events");
        }

        public void PauseMonitoring()
        {
            // Removing a handler that is not subscribed does not throw, so pausing twice or before
            // starting is allowed.
            PosWindowsClient.Instance.EventProcessed -= OnStateEventProcessed;
            _logger.LogInformation("Stopped listening to state events");
        }

        private void OnStateEventProcessed(object sender, PosEventArgs args)
        {
            // Exceptions are caught and logged here, so a failure does not propagate into the
            // client's event dispatch.
            try
            {
                var @event = args.EventData;
                // Only these five event types lead to an upload; every other processed event
                // returns without work.
                if (!(@event is ProcessFutureDateOrderEvent || @event is CancelFutureOrderEvent || @event is AcceptFutureOrderEvent ||
                      @event is SetFutureOrderEvent || @event is UpdateFutureOrderEvent))
                {
                    return;
                }

                _logger.LogInformation("Triggering journal upload as a result of an online order.");
                Execute("Attempting to update ISFS journal entries as a result of an online order.");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error occurred while sending future date order journal to ISFS");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run even when the client singleton no longer exists.
            if (disposing && PosWindowsClient.Instance != null)
            {
                PosWindowsClient.Instance.EventProcessed -= OnStateEventProcessed;
            }

            base.Dispose(disposing);
        }
    }
}
