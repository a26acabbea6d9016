/*
 * Exercises the hosting register's POS service for tables, parties, the wait list, future-dated
 * orders and customers, both through the proxy directly and through the register's static client
 * interface. Settings builds a location with two registers on one lane, two tables and an employee
 * whose PIN is stored as a salted hash. Connect opens a proxy over loopback and points the client
 * interface at it, then either begins a session or only sets terminal 4. At4 stamps each request
 * as register 4 and employee 9. The first test checks state changes in the store; the second
 * checks how each refusal reaches the register.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.Exceptions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.State;
using Pos.State.Data;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Partying;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Exceptions;
using UserMessages = Pos.Windows.Resources.UserMessages;
using Syrator.Foundation;
using Syrator.Foundation.Services;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The service group of the terminals' requests (tables, parties and the wait list, future
    /// orders, customers) as the hosting register's POS service answers them: the store's state
    /// applies the events, the future-dated orders are kept in the register's PosRegister.db and
    /// the customers are the in-store frontend service's (its stand-in); a refusal reaches the
    /// register as its text.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class HostServiceRequestsTests
    {
        /// <summary>
        /// Register 5 exists so that a second client interface can contend for the party lock. PIN
        /// 1234 is kept only as a hash with a fresh salt, and the second test's PIN login is
        /// checked against it.
        /// </summary>
        private static LocationSettings Settings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main", Version = 2 };
            settings.Options.System.Is24HourOperation = true;
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Terminals.Add(5, new RegisterTerminal { Id = 5, Number = 5, Name = "Register 5", Active = true, LaneId = 3 });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Server", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            var salt = Encryptor.GenerateSalt();
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", PinSalt = salt, Pin = Encryptor.Hash("1234", salt), Jobs = { new EmployeeJob { JobId = 2 } } });
            settings.Tables.Add(1, new Table { Id = 1, Name = "T1", Capacity = 4 });
            settings.Tables.Add(2, new Table { Id = 2, Name = "T2", Capacity = 2 });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger" });
            return settings;
        }

        /// <summary>
        /// The register's connection to the hosting register's POS service; with its session
        /// begun, the register has its in-store frontend service.
        /// </summary>
        private static PosServiceClientConnection Connect(HostingRegister host, bool beginSession)
        {
            var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = host.Port } }, false, Guid.Empty, Guid.NewGuid());
            connection.Initialize();
            // An uninitialized register connection is given the proxy's POS service and installed
            // as the static override. Every caller must clear the override in its finally block.
            var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
            typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
            ClientInterface.ConnectionOverride = registerConnection;
            // Without a session only the terminal id is set. The test then assigns the settings
            // and logs in through the client interface itself.
            if (beginSession)
                PosWindowsClient.ClientInterface.BeginSession(host.Client.Token, host.Client.TerminalType, 4, false, host.Client.SystemInformation);
            else
                PosWindowsClient.ClientInterface.CurrentTerminalId = 4;

            return connection;
        }

        /// <summary>
        /// A request as register 4 sends it for Pat.
        /// </summary>
        private static T At4<T>(LocationSettings settings, T request) where T : RequestBase
        {
            // Writes the context fields into the request itself and returns it, overwriting any
            // that were set before.
            request.LocationId = settings.LocationId;
            request.TerminalId = 4;
            request.EmployeeId = 9;
            return request;
        }

        [Fact]
        public void APartyWaitsIsSeatedCountedAndSplitBySeatAFutureDatedOrderIsKeptListedAndCancelledAndACustomerIsFoundAndAssigned()
        {
            var settings = Settings();
            using (var host = new HostingRegister(settings, 4))
            {
                var connection = Connect(host, true);
                try
                {
                    var store = host.Store;
                    var service = connection.PosService;
                    // A local At4 bound to this test's settings, so that each call passes only the
                    // request.
                    T At4<T>(T request) where T : RequestBase => HostServiceRequestsTests.At4(settings, request);

                    // A party waits, is seated at table 1 (its order opened) and counts three guests.
                    service.NewParty(At4(new NewPartyRequest { PartyId = 100, Name = "Lee", GuestCount = 2 }));
                    // The host returns the wait-list entry id. The entry is looked up by that id
                    // and must point to party 100.
                    var entryId = service.AddPartyToWaitList(At4(new AddPartyToWaitListRequest(100, 10, 15))).EntryId;
                    Assert.Equal(100, store.WaitList.GetById(entryId).PartyId);
                    // Seating at table 1 opens an order whose id is the party id 100, as the
                    // ContainsKey check shows, and marks both the party and the table seated. The
                    // guest count set afterwards to 3 becomes the party's size.
                    service.SeatParty(At4(new SeatPartyRequest(Guid.NewGuid(), 100, new IdList { 1 })));
                    var party = store.Parties.GetById(100);
                    Assert.Equal(PartyStatus.Seated, party.Status);
                    Assert.Equal(TableStatus.Seated, store.GetTableState(1).Status);
                    Assert.True(store.Orders.ContainsKey(100));
                    service.SetGuestCount(At4(new SetGuestCountRequest(100, 3)));
                    Assert.Equal(3, party.Size);

                    // A burger for seat 1 and one for seat 2: split by seat, seat 2's goes to an order of its own.
                    var burgers = new OrderItemDetails();
                    // Seat numbers are sbyte values stored on each item. Both items go on the
                    // party's order 100 with till 0.
                    foreach (sbyte seat in new sbyte[] { 1, 2 })
                        burgers.Add(new OrderItemDetail(1, "Burger", null, 4.50m, 1, 1m, seat, new OrderItemModifiers(), new DeferredModifiers(), 0, 0, null));
                    service.OrderItems(At4(new OrderItemsRequest(100, burgers, 0, false)));
                    // The split maps the new order id 101 to the item ids moved there. Only seat
                    // 2's item moves, so the party ends with two orders, each holding one
                    // undeleted item: seat 1's on 100 and seat 2's on 101. The assertions skip
                    // items flagged deleted.
                    var seat2 = store.Orders.GetById(100).Entries.Items.Single(i => i.Person == 2).Id;
                    service.AutoSplitOrderBySeat(At4(new AutoSplitOrderBySeatRequest(100, new Dictionary<long, IdList> { [101] = new IdList { seat2 } })));
                    Assert.Equal(2, party.Orders.Count);
                    Assert.Equal(2, store.Orders.GetById(101).Entries.Items.Single(i => !i.Deleted).Person);
                    Assert.Equal(1, store.Orders.GetById(100).Entries.Items.Single(i => !i.Deleted).Person);

                    // A take-out order picked up tomorrow is future-dated: the register keeps it,
                    // lists it among the pending ones, and after its cancel among the cancelled.
                    var newOrder = At4(new NewOrderRequest(3, Guid.NewGuid(), 200, false, DateTime.MinValue, null, null, null));
                    newOrder.EmployeeId = 0; // Pat is not on the clock
                    var orderId = service.NewOrder(newOrder).OrderId;
                    // Pickup is tomorrow at noon, inside the week starting today, so the order is
                    // future-dated and listed once among the pending. Cancelling closes it, and
                    // the same week's query then finds it only among the cancelled.
                    var pickup = DateTime.Today.AddDays(1).AddHours(12);
                    service.SetFutureOrder(At4(new SetFutureOrderRequest(orderId, "Kim", "555-0100", "kim@example.com", pickup, 3, false, false)));
                    Assert.True(store.Orders.GetById(orderId).FutureOrder.FutureDate);
                    var week = new DateRange(DateTime.Today, DateTime.Today.AddDays(7));
                    var pending = service.GetFutureDateOrders(At4(new GetFutureDateOrdersRequest(week, new List<FutureDateOrderStatus> { FutureDateOrderStatus.Pending })));
                    Assert.Equal(pickup, Assert.Single(pending.Values).FutureOrder.PickupTime);
                    service.CancelFutureOrder(At4(new CancelFutureOrderRequest(orderId, null)));
                    Assert.True(store.Orders.GetById(orderId).Closed);
                    Assert.Empty(service.GetFutureDateOrders(At4(new GetFutureDateOrdersRequest(week, new List<FutureDateOrderStatus> { FutureDateOrderStatus.Pending }))).Values);
                    Assert.Single(service.GetFutureDateOrders(At4(new GetFutureDateOrdersRequest(week, new List<FutureDateOrderStatus> { FutureDateOrderStatus.Cancelled }))).Values);

                    // The frontend service's customer is looked up, read and assigned to the party's order.
                    var customerId = Guid.NewGuid();
                    // The customer is seeded as JSON with empty address, attribute, payment and
                    // phone lists. The lookup text matches its first name and returns it keyed in
                    // a dictionary. Assigning it by account number 7001 sets the customer id on
                    // the party's order.
                    host.FrontendService.Customers[customerId] = JObject.FromObject(new { Id = customerId, FirstName = "Robin", LastName = "Lee", AccountNumber = "7001", EmailAddress = "robin@example.com",
                        Addresses = new object[0], AttributeValues = new object[0], Payments = new object[0], PhoneNumbers = new object[0] });
                    var found = service.LookupCustomer(At4(new LookupCustomerRequest("robin", 5))).Customers;
                    Assert.Equal("Lee", Assert.Single(found.Values).LastName);
                    Assert.Equal("7001", service.GetCustomer(At4(new GetCustomerRequest(customerId))).Customer.AccountNumber);
                    service.AssignCustomer(At4(new AssignCustomerRequest(100, customerId, "7001", CustomerIdentificationMethod.AccountNumber)));
                    Assert.Equal(customerId, store.Orders.GetById(100).CustomerId);
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }

        /// <summary>
        /// Connects without a session and logs in by PIN through the client interface, so every
        /// refusal is seen as the register sees it: a ClientException whose OriginalException is
        /// the host's exception and whose Message is the user text.
        /// </summary>
        [Fact]
        public void TheRegisterIsToldTheTableHasOpenOrdersIsSeatedThePartyIsHeldElsewhereTheOrderHasNoCustomerIsNoDeliveryOrIsOrIsNotInEditAlready()
        {
            var settings = Settings();
            using (var host = new HostingRegister(settings, 4))
            {
                var connection = Connect(host, false);
                try
                {
                    var service = connection.PosService;
                    var register = PosWindowsClient.ClientInterface;
                    register.Assign(settings);
                    Assert.Equal(LoginStatus.Success, register.Login(LoginType.Pin, "1234").Status);
                    service.NewParty(At4(settings, new NewPartyRequest { PartyId = 100, Name = "Lee", GuestCount = 2 }));
                    // Party 100 is seated at table 1, which opens its order. Party 101 is created
                    // but never seated.
                    service.SeatParty(At4(settings, new SeatPartyRequest(Guid.NewGuid(), 100, new IdList { 1 })));
                    service.NewParty(At4(settings, new NewPartyRequest { PartyId = 101, Name = "Kim", GuestCount = 2 }));

                    // Table 1's party has its order open; another party can't sit there.
                    var refused = Assert.Throws<ClientException>(() => register.CloseTable(1));
                    Assert.IsType<TableHasOpenOrdersException>(refused.OriginalException);
                    Assert.Equal(UserMessages.TableHasOpenOrders, refused.Message);
                    refused = Assert.Throws<ClientException>(() => register.SeatParty(101, new IdList { 1 }));
                    Assert.IsType<TableAlreadySeatedException>(refused.OriginalException);
                    Assert.Equal(UserMessages.TableAlreadySeated, refused.Message);
                    // Both refusals leave table 1 seated.
                    Assert.Equal(TableStatus.Seated, host.Store.GetTableState(1).Status);

                    // Register 4 holds the party: register 5 is told so until register 4 lets it go.
                    var otherRegister = new ClientInterface { CurrentTerminalId = 5, LocationId = settings.LocationId };
                    // The second client interface is terminal 5 with the same location and
                    // settings. It shares the static connection override, so its calls reach the
                    // same host.
                    HostingRegister.StandInForInitialize(otherRegister);
                    otherRegister.Assign(settings);
                    register.LockParty(100);
                    refused = Assert.Throws<ClientException>(() => otherRegister.LockParty(100));
                    // The lock refusal names the owning terminal 4, and the message ends with that
                    // terminal's name from the settings. Locking party 0 releases register 4's
                    // lock, after which register 5 may take it.
                    Assert.Equal(4, Assert.IsType<OrderLockedException>(refused.OriginalException).OwningTerminalId);
                    Assert.Equal(UserMessages.OrderLockedBy + " Register 4.", refused.Message);
                    register.LockParty(0);
                    otherRegister.LockParty(100);

                    // Register 4's take-out order has no customer and is no delivery.
                    var newOrder = At4(settings, new NewOrderRequest(3, Guid.NewGuid(), 200, false, DateTime.MinValue, null, null, null));
                    // The employee id is cleared after stamping, so the order is opened without
                    // employee 9, who is logged in but not clocked in.
                    newOrder.EmployeeId = 0;
                    var orderId = service.NewOrder(newOrder).OrderId;

                    // A new take-out order has no customer and is not a delivery, so both requests
                    // are refused.
                    refused = Assert.Throws<ClientException>(() => register.UnassignCustomer(orderId));
                    Assert.IsType<NoCustomerAssignedException>(refused.OriginalException);
                    Assert.Equal(UserMessages.NoCustomerIsAssigned, refused.Message);
                    refused = Assert.Throws<ClientException>(() => register.AssignDeliveryOrder(orderId, 9));
                    Assert.IsType<NotDeliveryOrderException>(refused.OriginalException);

                    // A future order for later today: taken into edit once, and out of it once.
                    service.SetFutureOrder(At4(settings, new SetFutureOrderRequest(orderId, "Kim", "555-0100", "kim@example.com", DateTime.Now.AddMinutes(30), 3, false, false)));
                    // The store's own order instance is passed to the register, and IsBeingEdited
                    // is read from it after the proxy request, so the test expects the host to
                    // update it in place. Leaving edit mode while not in it and entering edit mode
                    // while already in it are each refused.
                    var order = host.Store.Orders.GetById(orderId);
                    refused = Assert.Throws<ClientException>(() => register.UpdateFutureOrder(order, false));
                    Assert.IsType<FutureOrderNotInEditModeException>(refused.OriginalException);
                    Assert.Equal(UserMessages.FutureOrderNotInEditMode, refused.Message);
                    service.UpdateFutureOrder(At4(settings, new UpdateFutureOrderRequest(orderId, null, true)));
                    Assert.True(order.FutureOrder.IsBeingEdited);
                    refused = Assert.Throws<ClientException>(() => register.UpdateFutureOrder(order, true));
                    Assert.IsType<FutureOrderAlreadyInEditModeException>(refused.OriginalException);
                    Assert.Equal(UserMessages.FutureOrderAlreadyInEditMode, refused.Message);
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }
    }
}
