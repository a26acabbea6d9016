/*
 * Sends order item, combo, chit and kitchen requests to the POS service run by an in-process
 * hosting register. The requests come from a register client and a kitchen client, and the tests
 * then check the host's store and both clients' states. The Store fixture sets up the location and
 * clocks in a cashier with a cash drawer and a driver. It also connects both clients and feeds
 * each service event to the kitchen's state processor and then the register's. Some effects reach
 * a client's state only once the event arrives, so those checks wait with SpinWait.SpinUntil for
 * up to 5 seconds, while others read the host's store directly. A refused request reaches the
 * caller as ClientException, whose message or original exception names the rule broken. Orders
 * persist across tests, so each test creates its own.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.Exceptions;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientServiceProxy;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Service;
using Syrator.Foundation;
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
using UserMessages = Pos.Windows.Resources.UserMessages;
using VideoGroup = Pos.VideoGroup;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The order items', combos', chits' and kitchen's requests the register and the
    /// kitchen send to the POS service the hosting register hosts (RequestProcessor.Items): each
    /// is checked against the store and applied there, and the terminals' states follow the events
    /// the service raises; a refused request shows the register its text.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class HostItemRequestsTests : IClassFixture<HostItemRequestsTests.Store>
    {
        /// <summary>
        /// The assertions read this store as the service's own state.
        /// </summary>
        private readonly HostingRegister host;
        /// <summary>
        /// The process-wide client that the fixture connected as terminal 4.
        /// </summary>
        private readonly ClientInterface register;
        /// <summary>
        /// A separate client for kitchen terminal 7.
        /// </summary>
        private readonly ClientInterface kitchen;

        public HostItemRequestsTests(Store store)
        {
            host = store.Host;
            register = PosWindowsClient.ClientInterface;
            kitchen = store.Kitchen;
        }

        [Fact]
        public void TheRegistersItemRequestsAndTheKitchensUnbumpChangeTheStoreAndTheTerminalsStates()
        {
            // A new order, because the shared store keeps orders from other tests.
            var orderId = register.NewOrder();
            // A quantity of 2 returns two item ids, used separately below as burgers[0] and
            // burgers[1].
            var burgers = register.OrderItems(orderId, 1, "Burger", null, 4.50m, 2, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
            register.SetItemNote(orderId, burgers[0], "No onions");
            // Sending routes item 1 through video group 8 to kitchen queue 5, where the kitchen
            // finds the order below.
            register.SendOrder(9, orderId);
            var order = register.Orders.GetById(orderId);
            Assert.Equal("No onions", order.GetOrderItemById(burgers[0]).Note);

            // The kitchen bumps the first burger and takes it back.
            var kitchenOrder = kitchen.GetKitchenQueueState(5).KitchenOrders.Values.Single(k => k.OrderId == orderId);
            // Bumps the first burger on queue 5; UnBumpItem on the same queue then takes it back.
            kitchen.BumpItem(5, kitchenOrder.Id, burgers[0]);
            kitchen.UnBumpItem(5);
            // Read from the host's store, so no wait for events is needed.
            Assert.False(host.Store.GetKitchenQueueState(5).KitchenOrders[kitchenOrder.Id].Items.Single(i => i.Id == burgers[0]).IsBumped);

            // Two more of the second burger: one is removed, one moves to another order; the
            // first burger, sent, is voided, and the second is split in two.
            register.Repeat(orderId, new IdList { burgers[1] }, 2);
            // The items that are neither original burger are the two repeats just added.
            var repeats = order.Entries.Items.Select(i => i.Id).Except(burgers).ToList();
            Assert.Equal(2, repeats.Count);
            // The first repeat is removed, which the check below sees as Deleted.
            register.RemoveItems(orderId, new IdList { repeats[0] }, null);
            var otherOrderId = register.NewOrder();
            // The second repeat moves to a new order, which then has exactly one live item.
            register.TransferItems(orderId, otherOrderId, new IdList { repeats[1] });
            // Voids the sent first burger as employee 9.
            register.VoidItems(orderId, 0, 9, new IdList { burgers[0] }, null);
            // Splits the second burger in two, leaving two items of item 1 with Denominator 2.
            register.SplitOrderItem(9, orderId, burgers[1], 2);
            // Waits up to 5 seconds for the split's event to reach the register's state.
            Assert.True(SpinWait.SpinUntil(() => order.GetOrderItemById(burgers[1]).Denominator == 2, 5000));

            Assert.True(order.GetOrderItemById(repeats[0]).Deleted);
            Assert.Equal(1, register.Orders.GetById(otherOrderId).Entries.Items.Count(i => !i.Deleted));
            // Voided is read from the host's store rather than from the register's copy.
            Assert.True(host.Store.Orders.GetById(orderId).GetOrderItemById(burgers[0]).Voided);
            // The split burger's two halves, each with Denominator 2.
            Assert.Equal(2, order.Entries.Items.Count(i => i.ItemId == 1 && i.Denominator == 2));

            // The chit is reprinted (the terminals' states count it too).
            register.RePrintOrderChit(orderId);
            // The register's reprint count goes from 0 to 1 once the event arrives.
            Assert.True(SpinWait.SpinUntil(() => order.ChitPrintCount == 1, 5000));

            // The rush goes to the in-store frontend service, which keeps the kitchen's sequence,
            // and the kitchen's state rushes the order.
            register.RushKitchenOrder(orderId, 1);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<long, int>(orderId, 1), host.FrontendService.RushedOrders);
            // The null-conditional covers the time before the kitchen's state has the order.
            Assert.True(SpinWait.SpinUntil(() => kitchen.Orders.GetById(orderId)?.OrderRushed == true, 5000));
        }

        [Fact]
        public void AnItemVoidedAlreadyASentItemOrItsModifiersRemovalAndAnUnknownItemOrComboAreRefusedWithTheirText()
        {
            var orderId = register.NewOrder();
            // Left unsent, then voided after the order is sent.
            var burger = register.OrderItems(orderId, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers()).Single();
            // A modifier of item 2 on this order, with all other numeric arguments zero.
            var withFries = new OrderItemModifiers { new OrderItemModifier(orderId, 2, 0, 0, 0, 0, 0, 0, 0, "Fries", 0m, false, false, false) };
            // A second burger carrying the modifier; after sending, both it and its modifier are
            // protected from removal.
            var sent = register.OrderItems(orderId, 1, "Burger", null, 4.50m, 1, 1m, 0, withFries, new DeferredModifiers()).Single();
            register.SendOrder(9, orderId);
            // The first void succeeds, so the repeat below is refused.
            register.VoidItems(orderId, 0, 9, new IdList { burger }, null);

            // The service's validation exception arrives wrapped; its original carries the
            // OrderItemIsVoided code.
            var voided = Assert.Throws<ClientException>(() => register.VoidItems(orderId, 0, 9, new IdList { burger }, null));
            Assert.Equal(StateValidationErrorCode.OrderItemIsVoided, Assert.IsType<StateValidationException>(voided.OriginalException).ErrorCode);
            Assert.Equal(UserMessages.ItemAlreadySentToKitchen, Assert.Throws<ClientException>(() => register.RemoveItems(orderId, new IdList { sent }, null)).Message);
            // The modifier as the register's state holds it, passed back for removal.
            var fries = (OrderItemModifier)register.Orders.GetById(orderId).GetOrderItemById(sent).Modifiers.Single();
            Assert.Equal(UserMessages.CantRemoveModifiersForSentOrder,
                Assert.Throws<ClientException>(() => register.RemoveModifiers(orderId, new OrderItemModifiers { fries })).Message);
            // Item id 999 is not on the order.
            Assert.Equal(UserMessages.OrderItemNotFound, Assert.Throws<ClientException>(() => register.SetItemNote(orderId, 999, "No salt")).Message);
            // Combo id 999 is unknown, which gives the promotion-not-found text.
            Assert.Equal(UserMessages.PromotionNotFound, Assert.Throws<ClientException>(() => register.RepeatCombos(orderId, new IdList { 999 }, 1)).Message);
            // The host's copy shows that the refused removals changed nothing.
            var stored = host.Store.Orders.GetById(orderId).GetOrderItemById(sent);
            Assert.False(stored.Deleted);
            Assert.Single(stored.Modifiers);
        }

        [Fact]
        public void AClosedStationAnUnknownQueueAnUnknownItemAndAnUnknownOrderAreRefusedAtTheKitchen()
        {
            // Station 11 is opened and then closed; closing it again is refused.
            kitchen.OpenStations(new IdList { 11 });
            kitchen.CloseStations(new IdList { 11 });
            Assert.True(host.Store.GetStationState(11).IsClosed);
            // ThrowsAny accepts any exception, and IsType then requires exactly
            // StationClosedException.
            Assert.IsType<StationClosedException>(Assert.ThrowsAny<Exception>(() => kitchen.CloseStations(new IdList { 11 })));
            // Reroutes queue 5 to queue 99, which does not exist.
            Assert.IsType<InvalidKitchenQueueException>(Assert.ThrowsAny<Exception>(() => kitchen.RerouteKitchenQueue(5, 99, false)));
            // Item 99 is not in the settings; the refusal arrives wrapped, with
            // InvalidItemException as its original exception.
            var unknownItem = Assert.Throws<ClientException>(() => kitchen.UpdateItemAvailability(new ItemAvailabilityDetails { new ItemAvailabilityDetail { ItemId = 99 } }));
            Assert.IsType<InvalidItemException>(unknownItem.OriginalException);
            // Order 99 is unknown to the service.
            Assert.Equal(UserMessages.OrderNotFound, Assert.Throws<ClientException>(() => kitchen.RePrintOrderChit(99)).Message);
        }

        [Fact]
        public void ThreeOrdersAtTheLaneTheFirstSentBetweenTheOthersFirstItemsEachGetTheirOwnNumberInOrder()
        {
            // Creates an order with one unsent burger.
            long Ordered()
            {
                var id = register.NewOrder();
                register.OrderItems(id, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
                return id;
            }

            // x and y both receive items before either is sent; then x is sent and a third order
            // is made.
            var x = Ordered();
            var y = Ordered();
            register.SendOrder(9, x);
            var orders = new[] { x, y, Ordered() };
            var numbers = orders.Select(id => host.Store.Orders.GetById(id).Number).ToList();
            // The numbers run in creation order and are consecutive from x's, even though x was
            // sent between the others' first items.
            Assert.Equal(new[] { numbers[0], numbers[0] + 1, numbers[0] + 2 }, numbers);
            // The register's copies hold the same numbers as the host's store.
            Assert.Equal(numbers, orders.Select(id => register.Orders.GetById(id).Number));
        }

        [Fact]
        public void AHouseAccountPaymentAsTheTenderButtonMakesItPaysAndClosesTheOrderAndTheAccountHoldsTheCharge()
        {
            // Account 1001 starts at a zero balance with an enforced limit of 60, which covers the
            // 4.50 charge.
            host.FrontendService.HouseAccounts["1001"] = JObject.FromObject(new { Id = 3, Number = "1001", Name = "Acme", IsActive = true, Balance = 0m, EnforceLimit = true, Limit = (decimal?)60m });
            var orderId = register.NewOrder();
            register.OrderItems(orderId, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
            register.SendOrder(9, orderId);

            // OrderingMainView.TenderHouseAccount's calls: the account (HouseAccountService.GetByNumber),
            // its charge (HouseAccountService.Tender) and the payment with the account.
            var account = register.GetHouseAccountByNumber("1001");
            // The charge comes first, using the payment id the order's next payment would take.
            register.ChargeHouseAccount(account.AccountNumber, 4.50m, orderId, HouseAccountService.GetPotentialPaymentId(register.Orders.GetById(orderId)));
            // Tender 3 is the fixture's house-account tender, and the info ties the payment to
            // account id 3, number 1001.
            register.ApplyPayment(orderId, 3, 4.50m, 0m, 1, new ApplyHouseAccountPaymentInfo(account.Id, account.AccountNumber));
            // Closes the order as employee 9.
            register.CloseOrder(9, orderId, 1, 0, null, null, false);

            Assert.True(host.Store.Orders.GetById(orderId).Closed);
            Assert.Equal(4.50m, (decimal)host.FrontendService.HouseAccounts["1001"]["Balance"]);
        }

        [Fact]
        public void ADeliveryDriverIsAssignedInTheDriversShiftAtOnce()
        {
            var orderId = register.NewOrder();
            register.OrderItems(orderId, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
            // Destination 12 is the fixture's delivery destination.
            register.SetOrderDestination(orderId, 12);
            // Employee 10 holds the delivery-driver job and was clocked in by the fixture.
            register.AssignDeliveryOrder(orderId, 10);

            // What the assignment waits for, in place as it returns.
            var order = register.Orders.GetById(orderId);
            // Read without waiting; the owner and shift are already on the register's order when
            // the call returns.
            Assert.Equal(10, order.OwnerId);
            // The shift comes from the driver's clock-in in the fixture.
            Assert.Equal(register.GetEmployeeState(10).Shifts.CurrentShift.Id, order.ShiftId);
        }

        /// <summary>
        /// The hosting register (terminal 4) as its start brings it up, with Pat on the clock with
        /// till 1 and logged in; the register's state, and the kitchen's (terminal 7), loaded from
        /// the service and following the events it raises, as the terminals' connections hand them
        /// to their state processors (the register's is the one its start registers).
        /// </summary>
        public sealed class Store : IDisposable
        {
            /// <summary>
            /// Set in Start and kept so Dispose can terminate it; null if Start failed before
            /// connecting.
            /// </summary>
            private PosServiceClientConnection _connection;

            public Store()
            {
                var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main", Version = 3 };
                settings.Options.Location.Country = "US";
                // The register belongs to lane 3, whose order numbers run from 1 to 99.
                settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
                var white = new ColorInfo(0xff, 0xff, 0xff);
                // Kitchen terminal 7 shows view 6, which shows queue 5.
                settings.Terminals.Add(7, new KitchenTerminal { Id = 7, Number = 2, Name = "Grill", Active = true, PrimaryKitchenViewId = 6, Resolution = new SizeInfo(1920, 1080), SplitViewDividerColor = white });
                settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
                settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
                // A random salt, so the stored Pin is the salted hash of 1234.
                var salt = Encryptor.GenerateSalt();
                settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", PinSalt = salt, Pin = Encryptor.Hash("1234", salt), Jobs = { new EmployeeJob { JobId = 2 } } });
                settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill", KeyIngredientSummaryBorderColor = white, KeyIngredientSummaryCountBackgroundColor = white,
                    KeyIngredientSummaryCountColor = white, KeyIngredientSummaryTextBackgroundColor = white, KeyIngredientSummaryTextColor = white });
                settings.KitchenViews.Add(6, new KitchenView { Id = 6, Name = "Grill", QueueId = 5, OrderCardBackgroundColor = white, OrderCardBorderColor = white, OrderCardRecalledBorderColor = white,
                    BumpNumberColor = white, ModifierItemColor = white, SentItemColor = white, HeldItemColor = white, VoidedItemColor = white, UnsentItemColor = white });
                // Links video group 8 to queue 5, so items 1 and 2 are routed there.
                settings.VideoGroups.Add(8, new VideoGroup { Id = 8, Name = "Hot", KitchenQueueIds = new IdList { 5 } });
                settings.Items.Add(1, new Item { Id = 1, Name = "Burger", VideoGroupId = 8 });
                settings.Items.Add(2, new Item { Id = 2, Name = "Fries", VideoGroupId = 8 });
                settings.Stations.Add(11, new Pos.Station { Id = 11, Name = "Grill" });
                // The house-account tender used by the payment test.
                settings.Tenders.Add(3, new Tender { Id = 3, Name = "House", Type = TenderType.HouseAccount, Active = true });
                settings.Destinations.Add(12, new Pos.Destination { Id = 12, Name = "Delivery", IsDelivery = true, Active = true });
                // The driver job, given to employee 10, who has no PIN and is only clocked in.
                settings.Jobs.Add(13, new Job { Id = 13, Name = "Driver", IsDeliveryDriver = true, DisplayColor = new ColorInfo(0, 0xff, 0) });
                settings.Employees.Add(10, new Employee { Id = 10, FirstName = "Sam", Jobs = { new EmployeeJob { JobId = 13 } } });
                // Everything after the host is created runs inside try, so a failure in Start
                // disposes it.
                Host = new HostingRegister(settings, 4);
                try
                {
                    Start(settings);
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            private void Start(LocationSettings settings)
            {
                var store = Host.Store;
                // Employee 9 is clocked in as cashier, a cash drawer is assigned to employee 9,
                // and driver 10 is clocked in.
                foreach (var evt in new EventBase[] { new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false), new AssignCashDrawerEvent(1, 9, 0, 100m), new ClockInEvent(10, Guid.NewGuid(), 1, new EmployeeJob { JobId = 13 }, false) })
                {
                    evt.LocationId = settings.LocationId;
                    evt.BusinessDate = store.BusinessDate;
                    // Every event is stamped with employee 9 and terminal 4, including the
                    // driver's clock-in.
                    evt.EmployeeId = 9;
                    evt.TerminalId = 4;
                    evt.Version = EventBase.CurrentFormatVersion;
                    // Reported straight into the host's store as processed, before any client
                    // connects.
                    store.Host.ReportEvent(store, store, evt, false, JournalEntryStatus.Processed);
                }

                _connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = Host.Port } }, false, Guid.Empty, Guid.NewGuid());
                _connection.Initialize();
                // The register's own connection class can't be created under Mono (its event controller
                // reaches the WPF app): one is made without its constructor, over the service's proxy.
                var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                // PosService is set by reflection, so the uninitialized connection uses the live
                // connection's proxy.
                typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, _connection.PosService);
                // A static override that every ClientInterface uses until Dispose clears it.
                ClientInterface.ConnectionOverride = registerConnection;
                var register = PosWindowsClient.ClientInterface;
                register.BeginSession(Host.Client.Token, Host.Client.TerminalType, 4, false, Host.Client.SystemInformation);
                // Loads the state that already includes the three events above.
                register.GetCurrentState();
                // A plain ClientInterface for terminal 7 in the same location.
                Kitchen = new ClientInterface { CurrentTerminalId = 7, LocationId = settings.LocationId };
                HostingRegister.StandInForInitialize(Kitchen);
                Kitchen.GetCurrentState();
                // The register's processor comes from the process-wide provider, while the
                // kitchen's is built over the kitchen's own state.
                var registerProcessor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
                var kitchenProcessor = new StateProcessor(Kitchen, Kitchen, new EventProcessorFactory(Kitchen, Kitchen, new OperationValidatorFactory(Kitchen, Kitchen)), () => NullLoggerFactory.Instance);
                // One subscription feeds each event to both processors, kitchen first; if the
                // kitchen's processor throws, the register's never sees that event.
                EventHelper.SubscribeEvents(_connection.PosService, evt =>
                {
                    kitchenProcessor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed);
                    registerProcessor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed);
                });
                // Cashier 9 logs in on the register with PIN 1234.
                Assert.Equal(Pos.InStoreClientService.Data.LoginStatus.Success, register.Login(LoginType.Pin, "1234").Status);
            }

            internal HostingRegister Host { get; }

            public ClientInterface Kitchen { get; private set; }

            public void Dispose()
            {
                // Cleared first, so ClientInterface stops using the connection before it is
                // terminated.
                ClientInterface.ConnectionOverride = null;
                _connection?.Terminate();
                // The host is disposed last, after the client connection.
                Host.Dispose();
            }
        }
    }
}
