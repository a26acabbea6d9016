/*
 * Runs one register's working day against a real hosting stack on loopback. The test builds the
 * location settings and the store state, wraps them in the POS service, starts the static Host on
 * a free port and connects a client whose proxy sends every request over TCP. Each request is
 * stamped with the location, terminal and employee, goes through the service into the state
 * processor, and its effect is read back from replies or from the same state object. The steps
 * depend on their order: session and clock-in before orders, sending before the kitchen can bump,
 * and closing before the till checks out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Clients;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.State.Terminal;
using Pos.State.Validation.Operations;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Item = Pos.Item;
using Job = Pos.Job;
using KitchenQueue = Pos.KitchenQueue;
using KitchenTerminal = Pos.Clients.KitchenTerminal;
using KitchenView = Pos.KitchenView;
using Lane = Pos.Lane;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;
using TerminalType = Pos.Clients.TerminalType;

namespace Enterprise.Tests.Client
{
    /// <summary>
    /// A register's and a kitchen's requests, sent through the PosServiceProxy over 019's messaging
    /// (TCP on loopback), answered by the hosting register's POS service (PosServiceSurrogate, its
    /// host's part and its RequestProcessor) against the store state.
    /// </summary>
    [Collection("Short connect timeouts")]
    public class RequestProcessorTests
    {
        /// <summary>
        /// Host.Initialize requires a callback; this one ignores settings changes.
        /// </summary>
        private class HostCallback : IHostCallback
        {
            public void OnSettingsChanged()
            {
            }
        }

        [Fact]
        public void RegisterReportsItsStatusOrdersSendsThenTheKitchenBumpsAndTheRegisterPaysClosesAndChecksOut()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid() };
            // Stamps every request as coming from employee 9 at the test's location, and from the
            // register (terminal 4) unless the kitchen's id 7 is passed.
            T From<T>(T request, int terminalId = 4) where T : RequestBase
            {
                request.LocationId = settings.LocationId;
                request.TerminalId = terminalId;
                request.EmployeeId = 9;
                return request;
            }

            settings.Options.Location.Country = "US";
            // Open orders are disallowed, so checking out the till fails while the order is still
            // open; the test relies on that later.
            settings.Options.Accounting.DrawerCheckout.AllowOpenOrders = false;
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
            // The burger goes to the grill queue (5), shown on view 6 of kitchen 7.
            settings.Terminals.Add(7, new KitchenTerminal { Id = 7, Name = "Grill", Active = true, PrimaryKitchenViewId = 6 });
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill" });
            settings.KitchenViews.Add(6, new KitchenView { Id = 6, Name = "Grill", QueueId = 5 });
            settings.VideoGroups.Add(8, new VideoGroup { Id = 8, Name = "Hot", KitchenQueueIds = new IdList { 5 } });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", DisplayName = "Pat" });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", DisplayColor = new ColorInfo(0xff, 0, 0) });
            // Items are routed through their video group: group 8 lists queue 5, so the burger
            // reaches the grill queue.
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger", VideoGroupId = 8 });
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, Active = true });

            // The store as the hosting register's start builds it (RegisterStart.StartHosting).
            var state = new DataSet();
            // The state takes its tables from the settings, followed by the business date that
            // events and the journal check are compared against.
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            state.BusinessDate = DateTime.Today;
            var stateProcessor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            // Host data for terminal 4, the register the client will connect as, built on the same
            // processor that applies the setup events below.
            state.Host = new PosHostDataSet(4, stateProcessor);
            var service = new Pos.Register.Hosting.PosServiceSurrogate(state, settings, null, NullLoggerFactory.Instance) { EnvironmentInfo = new EnvironmentInfo { UpgradeUrl = new Uri("http://localhost/upgrade") } };

            // Pat is on the clock with till 1 before the register starts.
            foreach (var evt in new EventBase[] { new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false), new AssignCashDrawerEvent(1, 9, 0, 100m) })
            {
                evt.LocationId = settings.LocationId;
                evt.BusinessDate = DateTime.Today;
                evt.EmployeeId = 9;
                evt.TerminalId = 4;
                evt.Version = EventBase.CurrentFormatVersion;
                // These events are journaled as Processed, so they don't make the
                // unprocessed-events check report true later.
                stateProcessor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed);
            }

            // Binding port 0 lets the operating system pick a free port. The listener is stopped
            // at once so the Host can bind that port next.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var hostSettings = new HostSettings { Surrogates = new List<Surrogate> { service } };
            hostSettings.SetHostEndpoint("127.0.0.1", port, services: new List<byte> { 0, 1 });
            // Host is static: Initialize starts it with the surrogate service, and
            // AllowConnections lets clients in. The finally block must terminate it so that later
            // tests can initialize it again.
            Host.Initialize(NullLoggerFactory.Instance, hostSettings, new HostCallback());
            Host.AllowConnections(true);
            // The client targets the same loopback port with a fresh client instance id.
            var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = port } }, false, Guid.Empty, Guid.NewGuid());
            try
            {
                connection.Initialize();
                var proxy = connection.PosService;

                // The register connects: its session, then its status; the kitchen has no session.
                Assert.Equal(4, proxy.BeginSession(From(new BeginSessionRequest(new byte[0], TerminalType.Register, 4, new Version(1, 0, 0, 0), new SystemInformation("Register4", "Windows", "4.8", "x64", 8, 100, "127.0.0.1"), connection.ClientInstanceId))).TerminalId);
                // Once the session has begun as terminal 4, the register reports itself Online.
                proxy.UpdateTerminalStatus(From(new UpdateTerminalStatusRequest(new TerminalStatus(ClientStatus.Online) { Id = 4 })));
                TerminalStatusInfo StatusOf(int terminalId) => proxy.GetTerminalStatuses(From(new GetTerminalStatusesRequest())).TerminalStatuses.Single(t => t.Id == terminalId);
                // The register shows Online with employee 9, who was clocked in on terminal 4. The
                // kitchen never began a session, so it shows Disconnected.
                Assert.Equal((ClientStatus.Online, 9), (StatusOf(4).Status.ClientStatus, StatusOf(4).EmployeeId));
                Assert.Equal(ClientStatus.Disconnected, StatusOf(7).Status.ClientStatus);

                long orderId = proxy.NewOrder(From(new NewOrderRequest(3, Guid.NewGuid(), 900L, false, DateTime.MinValue, null, null, null))).OrderId;
                var burger = new OrderItemDetail(1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers(), 0, 0, null);
                // Two burgers at 4.50 each make the order total of 9. The returned entry ids
                // identify the items both in the kitchen and on the order.
                var itemIds = proxy.OrderItems(From(new OrderItemsRequest(orderId, new OrderItemDetails { burger, burger }, 1, false))).EntryIds;
                // Sending the order creates its kitchen order on queue 5, which the test then
                // reads straight from the state.
                proxy.SendOrder(From(new SendOrderRequest(orderId, false)));

                // The kitchen bumps the first burger, then the order.
                var kitchenOrder = state.GetKitchenQueueState(5).KitchenOrders.Values.Single(k => k.OrderId == orderId);
                // The bump comes from terminal 7. Bumping one item leaves the kitchen order itself
                // unbumped until BumpOrder.
                proxy.BumpItem(From(new BumpItemRequest(5, kitchenOrder.Id, itemIds[0]), 7));
                Assert.Equal(new[] { true, false }, kitchenOrder.Items.Select(i => i.IsBumped));
                Assert.False(kitchenOrder.IsBumped);
                proxy.BumpOrder(From(new BumpOrderRequest(5, kitchenOrder.Id), 7));
                Assert.True(kitchenOrder.IsBumped);

                // Pays 10 in cash on till 1 against the total of 9. The cash tender allows change,
                // and the payment keeps the tendered 10.
                int paymentId = proxy.ApplyPayment(From(new ApplyPaymentRequest(orderId, 1, 10m, 0m, null, PaymentSource.Default, 1, false)));

                var order = state.Orders.GetById(orderId);
                Assert.Equal(9m, order.Total);
                Assert.Equal(itemIds, order.Entries.Items.Select(i => i.Id));
                Assert.Equal(paymentId, order.Payments.Single().Id);
                Assert.Equal(10m, order.Payments.Single().Amount);

                // The till can't be checked out while its order is open.
                Assert.Throws<Pos.State.Validation.StateValidationException>(() => proxy.Checkout(From(new CheckoutRequest(9, 1, 100m, 0m, 0, false, CheckoutType.Employee, false))));

                // Closing the order is what lets the checkout below succeed; the closed order
                // belongs to employee 9.
                proxy.CloseOrder(From(new CloseOrderRequest(orderId, 1)));
                Assert.True(order.Closed);
                Assert.Equal(9, order.OwnerId);

                // With no order open, the same checkout request now succeeds and marks till 1
                // checked out.
                proxy.Checkout(From(new CheckoutRequest(9, 1, 100m, 0m, 0, false, CheckoutType.Employee, false)));
                Assert.True(state.Tills.Values.Single(t => t.Number == 1).CheckedOut);

                // The end of day's prerequisite: every event of the day was applied, until one is
                // reported unprocessed.
                bool HasUnprocessedEvents() => proxy.CheckJournalEntryForUnprocessedEvents(From(new CheckJournalEntryForUnprocessedEventsRequest(DateTime.Today))).HasUnprocessedEvents;
                Assert.False(HasUnprocessedEvents());
                // Reporting one event as UnProcessed flips the check for today's business date to
                // true.
                state.ReportEvent(new LogoutEvent(9), JournalEntryStatus.UnProcessed);
                Assert.True(HasUnprocessedEvents());

                // Ending the session sets the register back to Disconnected.
                proxy.EndSession(From(new EndSessionRequest()));
                Assert.Equal(ClientStatus.Disconnected, StatusOf(4).Status.ClientStatus);
            }
            finally
            {
                // Runs even when an assertion fails, so the client and then the static Host are
                // shut down.
                connection.Terminate();
                Host.Terminate();
            }
        }
    }
}
