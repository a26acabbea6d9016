using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Labor;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Enums;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Service;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's end of day: the master register runs it (the scheduled end-of-day item, or a
    /// request) and ends the business date with the store's end-of-day completed event, which its
    /// state processor applies.
    /// </summary>
    public class RegisterEndOfDayService : OrderingEndOfDayService
    {
        private readonly IKitchenOrder24HourZalnenorService _kitchenOrders;

        public RegisterEndOfDayService(ILogger<IEndOfDayService> logger, IKitchenOrder24HourZalnenorService kitchenOrders = null)
            : base(logger)
        {
            _kitchenOrders = kitchenOrders;
        }

        public override void Run(bool ignoreCardBatchCloseFailures, bool ignoreBusinessDateValidation, int scheduledEventId = 0)
        {
            RunCore(ignoreCardBatchCloseFailures, ignoreBusinessDateValidation, scheduledEventId);
        }

        /// <summary>
        /// Ends the business date: refused (OpenOrdersAtEodException) while orders are open, else
        /// the next business date starts. The store's end-of-day events (begun, completed) move
        /// Status on every terminal through OnStarted/OnCompleted/OnFailed.
        /// </summary>
        public void RunCore(bool ignoreCardBatchCloseFailures, bool ignoreBusinessDateValidation, int scheduledEventId)
        {
            var client = PosWindowsClient.ClientInterface;
            if (client.State.HasOpenOrder())
            {
                throw new OpenOrdersAtEodException();
            }

            Status = EndOfDayStatus.Running;

            Logger?.LogInformation($"End of day of {client.BusinessDate:d} (scheduled event {scheduledEventId}, ignoring card batch close failures: {ignoreCardBatchCloseFailures}).");
            // The kitchen orders still open are kept past the business date the journal ends with.
            _kitchenOrders?.SaveKitchenOrders();
            GenerateEODCompleteEvent(true, null, null, null);
            // The new business date's state takes them, as each start hands them to the store.
            _kitchenOrders?.PersistKDSOrdersOnRegisterStart();
        }

        /// <summary>
        /// Reports the end-of-day completed event from the master's state to the store's
        /// (DataSetHost), which applies it and raises it to every terminal, then the next business
        /// date (sequence 0: each state applies it whatever its date), which carries the shifts still
        /// open and the kept reroutes to the store's new state; a failed one (succeeded
        /// false) clears an end of day left running without starting a new business date.
        /// </summary>
        public void GenerateEODCompleteEvent(bool succeeded, MerchantAccountTransactionNumbers merchantAccountTransactionNumbers,
            List<BatchCloseCapture> batchCloseCaptures, NewBusinessDateDetails newBusinessDateDetails)
        {
            var client = PosWindowsClient.ClientInterface;
            var newBusinessDate = succeeded ? client.BusinessDate.AddDays(1) : client.BusinessDate;
            client.ReportEvent(new EODCompleteEvent(succeeded, newBusinessDate, merchantAccountTransactionNumbers, batchCloseCaptures, newBusinessDateDetails) { TerminalId = client.CurrentTerminalId });
            if (succeeded)
            {
                var details = newBusinessDateDetails ?? ContinuingDetails(client);
                client.Host.ReportEvent(client, client, new BusinessDateEvent(details.ContinuingShifts, details.RerouteKitchenDisplayDetails, details.RerouteKitchenQueueDetails,
                    details.EmployeeJobs, details.OrderConfirmationDisplayDetails)
                {
                    BusinessDate = newBusinessDate, LocationId = client.LocationId, TerminalId = client.CurrentTerminalId, Version = EventBase.CurrentFormatVersion
                }, false, JournalEntryStatus.Processed);
            }

            Status = EndOfDayStatus.Idle;
        }

        /// <summary>
        /// What the new business date's state takes from the day that ends: the shifts still open,
        /// with their employees' current jobs, and the kitchen views' and queues' reroutes kept at end of day.
        /// </summary>
        private static NewBusinessDateDetails ContinuingDetails(DataSet state)
        {
            var clockedIn = state.GetEmployeeState().Values.Where(e => e.IsClockedIn).ToList();
            var displays = new RerouteKitchenDisplayDetails();
            displays.AddRange(state.GetTerminalStates().Select(t => t.Value).OfType<KitchenTerminalState>()
                .SelectMany(t => new[] { t.PrimaryKitchenViewState, t.SecondaryKitchenViewState })
                .Where(v => v != null && v.PersistAtEndOfDay && v.QueueIdRerouted != 0).GroupBy(v => v.KitchenViewId)
                .Select(v => new RerouteKitchenDisplayDetail(v.Key, v.First().QueueIdRerouted)));
            var queues = new RerouteKitchenQueueDetails();
            queues.AddRange(state.GetKitchenQueueStates().Select(q => q.Value).Where(q => q.PersistAtEndOfDate && q.RerouteQueueId != 0)
                .Select(q => new RerouteKitchenQueueDetail(q.Id, q.RerouteQueueId)));
            return new NewBusinessDateDetails(clockedIn.Select(e => e.Shifts.CurrentShift.Clone()).ToList(), displays, queues,
                clockedIn.Select(e => e.CurrentJob).ToList(), new OrderConfirmationDisplayDetails());
        }
    }
}
