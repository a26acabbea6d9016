/*
 * Checks the register's state processor against one order's journal. A settings builder sets up
 * one register, employee, lane, job, item and cash tender, and OrderLife stamps each event of an
 * order's life with that location, today's business date, employee 9 and terminal 4. Tests feed
 * these events one at a time through ProcessEvent, or all at once as journal entries through Load.
 * They read the outcome from the processor's events or from the DataSet the processor was built
 * over. Other tests cover refused events and the text staff see, clock-out, a kitchen bump, a
 * published changeset, and applying then reverting a changeset directly on the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Clients;
using Pos.Settings;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Apply;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.State.Processing.CustomExceptions;
using Pos.State.Validation.Operations;
using Syrator.Foundation;
using Xunit;
using Employee = Pos.Employee;
using Item = Pos.Item;
using KitchenQueue = Pos.KitchenQueue;
using KitchenTerminal = Pos.Clients.KitchenTerminal;
using KitchenView = Pos.KitchenView;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;

namespace Enterprise.Tests.PosState
{
    /// <summary>
    /// The state processor as the register builds it from its settings: an order's life from
    /// creation to checkout applied event by event, and the same journal replayed at start.
    /// </summary>
    public class StateProcessorTests
    {
        /// <summary>
        /// Builds the smallest location the events below refer to: terminal 4 in lane 3, employee
        /// 9, job 2, item 1 and tender 1. Each call makes a new LocationId, so no two tests share a
        /// location.
        /// </summary>
        private static LocationSettings Settings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid() };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", DisplayName = "Pat" });
            // Lane 3 numbers orders from 1 to 99, and the order numbers 12 and 13 sent below fall
            // inside that range.
            settings.Lanes.Add(3, new Pos.Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99 });
            settings.Jobs.Add(2, new Pos.Job { Id = 2, Name = "Cashier", DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger" });
            // The cash tender allows change, so the 5.00 payment on a 4.50 order can close with
            // 0.50 handed back.
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, Active = true });
            return settings;
        }

        /// <summary>
        /// One order's life in the order the processor needs it: clock in employee 9 on job 2, give
        /// employee 9 till 1, open order 900 in lane 3, add one item at 4.50, send it as number 12,
        /// pay 5 with tender 1, then close with 0.50 change. Each step depends on the state the
        /// earlier ones leave; for example, a payment after the close is refused.
        /// </summary>
        private static List<EventBase> OrderLife(LocationSettings settings, DateTime businessDate)
        {
            var events = new List<EventBase>
            {
                new ClockInEvent(9, Guid.NewGuid(), 1, new Pos.EmployeeJob { JobId = 2 }, false),
                new AssignCashDrawerEvent(1, 9, 0, 100m),
                new NewOrderEvent(Guid.NewGuid(), 900L, 3, Guid.Empty, 0),
                new OrderItemEvent(new OrderItem { Id = 1, OrderId = 900L, ItemId = 1, Quantity = 1, Price = 4.50m }),
                new SendOrderEvent(900L, 12, 0, false, false),
                new ApplyPaymentEvent(900L, 1, 1, 1, 5m, 0m, null, PaymentSource.Default),
                new CloseOrderEvent(900L, 12, 0.50m, 0, null, null, false, 1, false),
            };
            // Every event gets the same location, business date, employee, terminal and current
            // format version. The other-location case below shows that an event with a different
            // LocationId is refused.
            foreach (var evt in events)
            {
                evt.LocationId = settings.LocationId;
                evt.BusinessDate = businessDate;
                evt.EmployeeId = 9;
                evt.TerminalId = 4;
                evt.Version = EventBase.CurrentFormatVersion;
            }
            return events;
        }

        [Fact]
        public void OrderIsCreatedPaidAndClosedEventByEvent()
        {
            var settings = Settings();
            // CreateFromSettings builds both the processor and its state from the settings alone.
            // No DataSet is handed in, so results are read only through the OrderClosed event.
            var processor = (StateProcessor)new StateProcessorFactory(NullLoggerFactory.Instance).CreateFromSettings(settings);
            Order closed = null;
            // Captures the order when it closes; if no close is applied, the variable stays null
            // and the next assert fails.
            processor.OrderClosed += (s, e) => closed = e.Order;

            // Each event is applied with no options and recorded as Processed, and every one must
            // report Success.
            foreach (var evt in OrderLife(settings, DateTime.Today))
                Assert.Equal(ProcessEventStatus.Success, processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed).Status);

            Assert.NotNull(closed);
            Assert.Equal(900L, closed.Id);
            // The total is the item price, not the 5 tendered: 5.00 paid minus 4.50 due leaves the
            // 0.50 given as change.
            Assert.Equal(4.50m, closed.Total);
            Assert.Equal(9, closed.OwnerId);
            // The number 12 comes from the SendOrderEvent, and till 1 from the drawer assigned to
            // employee 9.
            Assert.Equal(12, closed.Number);
            Assert.Equal(1, closed.TillNumber);
            // The change given back is booked to the closing employee's till.
            var change = closed.Payments.Single().Details.Single(d => d.AdjustmentType == PaymentDetailAdjustmentType.Change);
            // Change leaves the till, so it is booked negative: the 0.50 over the total becomes
            // -0.50.
            Assert.Equal(-0.50m, change.Amount);
            Assert.Equal(1, change.TillNumber);
            Assert.Equal(9, change.EmployeeId);
        }

        [Fact]
        public void RefusedEventsReportTheirMessages()
        {
            var settings = Settings();
            // With open orders disallowed at drawer checkout, the CheckoutEvent below is refused
            // while order 901 is still open.
            settings.Options.Accounting.DrawerCheckout.AllowOpenOrders = false;
            var processor = (StateProcessor)new StateProcessorFactory(NullLoggerFactory.Instance).CreateFromSettings(settings);
            var life = OrderLife(settings, DateTime.Today);
            foreach (var evt in life)
                processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed);

            // Paying the closed order: the validator's code, shown to staff as its text.
            var payment = life[5];
            // A validation refusal surfaces as a StateProcessingException that wraps a
            // StateValidationException carrying the error code.
            var refused = Assert.Throws<StateProcessingException>(() => processor.ProcessEvent(payment, EventProcessOptions.None, JournalEntryStatus.Processed));
            var code = Assert.IsType<Pos.State.Validation.StateValidationException>(refused.InnerException).ErrorCode;
            Assert.Equal("The order is closed.", Pos.State.Validation.StateValidationUserMessage.Get(code));

            // A second order, part paid on till 1: closing it with a balance due, then checking out
            // its till while it is open, each shown as the register shows it.
            var open = new List<EventBase>
            {
                new NewOrderEvent(Guid.NewGuid(), 901L, 3, Guid.Empty, 0),
                new OrderItemEvent(new OrderItem { Id = 1, OrderId = 901L, ItemId = 1, Quantity = 1, Price = 4.50m }),
                new SendOrderEvent(901L, 13, 0, false, false),
                new ApplyPaymentEvent(901L, 1, 1, 1, 2m, 0m, null, PaymentSource.Default),
                new CloseOrderEvent(901L, 13, 0m, 0, null, null, false, 1, false),
                new CheckoutEvent(9, 1, 0m, 0m, 0, false, Pos.CheckoutType.Employee, false, null),
            };
            // Collects staff text for each refused event only. Events that succeed add nothing, so
            // the list follows the order of the refusals.
            var shown = new List<string>();
            foreach (var evt in open)
            {
                evt.LocationId = settings.LocationId;
                evt.BusinessDate = DateTime.Today;
                evt.EmployeeId = 9;
                evt.TerminalId = 4;
                evt.Version = EventBase.CurrentFormatVersion;
                // Only validation refusals are caught; any other exception fails the test. Paying
                // 2 on a 4.50 total leaves 2.50 due, so the close is refused, the order stays
                // open, and the checkout of till 1 is refused too.
                try { processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed); }
                catch (StateProcessingException e) when (e.InnerException is Pos.State.Validation.StateValidationException v)
                { shown.Add(Pos.State.Validation.StateValidationUserMessage.Get(v.ErrorCode)); }
            }
            Assert.Equal(new[] { "The order has a balance due.", "Cannot check out with open orders on the till." }, shown);

            // An event of another location is refused before the lock, with its own text.
            payment.LocationId = Guid.NewGuid();
            refused = Assert.Throws<StateProcessingException>(() => processor.ProcessEvent(payment, EventProcessOptions.None, JournalEntryStatus.Processed));
            // The message is compared literally, so any change to its wording breaks this assert.
            Assert.Equal("Unable to execute LocationIdTask, setting locationId to LocationId", refused.Message);

            // Out of sequence: not applied, the expected sequence handed back.
            var early = life[2];
            // No event from source 3 has been applied yet, so sequence 5 is early. The processor
            // does not apply it and reports 1 as the sequence it expects next.
            early.Source = 3;
            early.Sequence = 5;
            var result = processor.ProcessEvent(early, EventProcessOptions.None, JournalEntryStatus.Processed);
            Assert.Equal(ProcessEventStatus.OutOfSequence, result.Status);
            Assert.Equal(1, result.ExpectedEventId);
        }

        [Fact]
        public void JournalIsReplayedIntoTheSameOrder()
        {
            // The register holds the state the processor replays into.
            var settings = Settings();
            // The register's state starts as a DataSet filled from the settings, with its own
            // LocationId set to match the events.
            var state = new DataSet();
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            // The same DataSet is given to the processor, the event processor factory and the
            // validators, so each test can read results straight from it.
            var processor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            // Turns the seven events into journal entries numbered 1 to 7 in event order, each
            // already marked Processed.
            var entries = OrderLife(settings, DateTime.Today)
                .Select((evt, i) => new JournalEntry(i + 1, evt, i + 1, JournalEntryStatus.Processed, evt.Created))
                .ToList();

            // Replays the whole journal in one call, not event by event through ProcessEvent.
            processor.Load(entries);

            var order = state.Orders.GetById(900L);
            Assert.True(order.Closed);
            Assert.Equal(4.50m, order.Total);
            // The payment keeps the 5 tendered and not the 4.50 total; the change is held as a
            // detail of that payment.
            Assert.Equal(5m, order.Payments.Single().Amount);
        }
        [Fact]
        public void ClockOutEndsTheShiftWithTheDeclaredTips()
        {
            var settings = Settings();
            var state = new DataSet();
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            var processor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            // A clock-in followed by a clock-out of employee 9 on job 2, which declares 3 in tips.
            var events = new EventBase[]
            {
                new ClockInEvent(9, Guid.NewGuid(), 1, new Pos.EmployeeJob { JobId = 2 }, false),
                new ClockOutEvent(9, new Pos.State.EventArguments.EmployeeInformation { Employee = settings.Employees[9], EmployeeJob = new Pos.EmployeeJob { JobId = 2 }, Job = settings.Jobs[2] }, 2, 1, 3m, new[] { 4 }),
            };
            foreach (var evt in events)
            {
                evt.LocationId = settings.LocationId;
                evt.BusinessDate = DateTime.Today;
                evt.EmployeeId = 9;
                evt.TerminalId = 4;
                evt.Version = EventBase.CurrentFormatVersion;
                Assert.Equal(ProcessEventStatus.Success, processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed).Status);
            }

            // Shift 1 is the one the clock-in opened; after the clock-out it is no longer clocked
            // in and holds the declared tips.
            var shift = state.GetEmployeeState(9).Shifts.GetByNumber(1);
            Assert.False(shift.IsClockedIn);
            Assert.Equal(3m, shift.DeclaredTips);
        }

        [Fact]
        public void KitchenTerminalBumpsTheSentOrderFromItsQueue()
        {
            // The burger's video group routes it to the grill queue, shown on kitchen terminal 7.
            var settings = Settings();
            // Routing chain: item 1 is in video group 8, which feeds queue 5; view 6 shows queue
            // 5, and kitchen terminal 7 has view 6 as its primary view.
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill" });
            settings.KitchenViews.Add(6, new KitchenView { Id = 6, Name = "Grill", QueueId = 5 });
            settings.VideoGroups.Add(8, new VideoGroup { Id = 8, Name = "Hot", KitchenQueueIds = new IdList { 5 } });
            settings.Items[1].VideoGroupId = 8;
            settings.Terminals.Add(7, new KitchenTerminal { Id = 7, Name = "Grill", Active = true, PrimaryKitchenViewId = 6 });
            var state = new DataSet();
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            var processor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            OrderBumpedEventArgs bumped = null;
            processor.OrderBumped += (s, e) => bumped = e;

            // Take(5) stops after the SendOrderEvent, so the order is sent but still unpaid and
            // open. The kitchen order exists once the send is applied.
            foreach (var evt in OrderLife(settings, DateTime.Today).Take(5))
                Assert.Equal(ProcessEventStatus.Success, processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed).Status);
            var kitchenOrder = state.GetKitchenQueueState(5).KitchenOrders.Values.Single(k => k.OrderId == 900L);
            Assert.True(kitchenOrder.IsSent);
            // The bump comes from kitchen terminal 7 and names queue 5, the kitchen order and
            // order 900. No EmployeeId is set on it.
            var bump = new BumpOrderEvent(5, kitchenOrder.Id, 900L) { LocationId = settings.LocationId, BusinessDate = DateTime.Today, TerminalId = 7, Version = EventBase.CurrentFormatVersion };

            Assert.Equal(ProcessEventStatus.Success, processor.ProcessEvent(bump, EventProcessOptions.None, JournalEntryStatus.Processed).Status);

            // One bump marks both the kitchen order and its single item as bumped, and raises
            // OrderBumped with the order.
            Assert.True(kitchenOrder.IsBumped);
            Assert.True(kitchenOrder.Items.Single().IsBumped);
            Assert.Equal(900L, bumped.Order.Id);
        }

        /// <summary>
        /// Builds a location-scoped changeset with one Employees target whose children are the
        /// given items.
        /// </summary>
        private static Changeset EmployeeChangeset(params PropertiedItem[] items)
        {
            var employees = new TargetItem("Employees");
            employees.Children.AddRange(items);
            var changeset = new Changeset(Scope.Location);
            changeset.Items.Add(employees);
            return changeset;
        }

        [Fact]
        public void PublishedChangesetIsAppliedToTheState()
        {
            var settings = Settings();
            var state = new DataSet();
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            var processor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            // Edits employee 9's first name and adds employee 10. Property values are given as
            // strings, including the ids.
            var changeset = EmployeeChangeset(
                new EditItem(new Properties { new Property("Id", "9"), new Property("FirstName", "Sam") }),
                new NewItem(new Properties { new Property("Id", "10"), new Property("FirstName", "Kim") }));
            var evt = new ChangesetPublishedEvent(changeset) { LocationId = settings.LocationId, BusinessDate = DateTime.Today, Version = EventBase.CurrentFormatVersion };

            // A published changeset goes through ProcessEvent like any other event and is applied
            // to the DataSet's employees.
            Assert.Equal(ProcessEventStatus.Success, processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed).Status);

            Assert.Equal("Sam", state.Employees[9].FirstName);
            Assert.Equal("Kim", state.Employees[10].FirstName);
        }

        [Fact]
        public void ApplyStopsAtTheFirstErrorAndRevertRestoresTheSettings()
        {
            var settings = Settings();
            // Runs directly on the settings with no processor involved: an edit of employee 9, a
            // delete of employee 77, who does not exist, and a delete of employee 9.
            var task = new ChangesetApplyTask(EmployeeChangeset(
                new EditItem(new Properties { new Property("Id", "9"), new Property("FirstName", "Sam") }),
                new DeleteItem(new Properties { new Property("Id", "77") }),
                new DeleteItem(new Properties { new Property("Id", "9") })), settings);

            // Execute returns the errors it met. The only one is ItemNotFound for id 77, and
            // employee 9 is still present, so the delete after the failing one is not applied.
            Assert.Equal(ChangesetApplyErrorCode.ItemNotFound, task.Execute().Single().Code);
            Assert.Equal("Sam", settings.Employees[9].FirstName);

            // Revert undoes the edit that was applied, so employee 9 gets back the first name from
            // Settings.
            task.Revert();
            Assert.Equal("Pat", settings.Employees[9].FirstName);
        }
    }
}
