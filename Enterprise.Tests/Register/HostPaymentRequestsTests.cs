/*
 * Drives the hosting register's POS service through a real proxy connection with payment-side
 * requests, then checks the store's tills and orders and the frontend service's records after each
 * one. Run builds the location's settings and starts the hosting register. It clocks employee 9
 * in, connects a proxy over loopback, points the static client interface at it and begins the
 * session. Only then does it hand the test the register, the proxy and a Sender, whose Stamp marks
 * every request as terminal 4 and employee 9 of this location. NewOrder gives each test an order
 * holding one 4.50 item. The static connection override is cleared and the proxy terminated even
 * when a test throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.Exceptions;
using Pos.Groups;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Validation;
using Pos.InStoreClientServiceProxy;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Services;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Item = Pos.Item;
using Job = Pos.Job;
using Lane = Pos.Lane;
using LocationSettings = Pos.Settings.LocationSettings;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The payments group of the terminals' requests (tills and cash drawers, payments, surcharges,
    /// house accounts, bank deposits, single-use promotion codes) sent by a register's proxy to
    /// the POS service the hosting register hosts, which checks them against the store's state
    /// and settings and reports their events, or hands them to the in-store frontend service
    /// (its stand-in) once the register's session gives that service's address.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class HostPaymentRequestsTests
    {
        /// <summary>
        /// Walks a till through a whole shift in order. The drawer is assigned first because every
        /// later request names the till number that call returns. The order is closed before
        /// checkout and reopened only after the undo. The second half moves to records kept by the
        /// frontend service, read back from its dictionaries rather than from the store.
        /// </summary>
        [Fact]
        public void TheDrawerIsAssignedCashTakenPaidInSkimmedCheckedOutAndBackAndTheFrontendServiceKeepsAccountsDepositsAndCodes()
        {
            Run((register, host, send) =>
            {
                var store = register.Store;
                var till = host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                Assert.Equal(1, store.Tills.GetByNumber(till).CashDrawerId);
                Assert.Equal(9, store.Tills.GetByNumber(till).OwnerEmployeeId);

                var orderId = NewOrder(host, send, till);
                // Surcharge 1 is the only one in the settings. The removal check asks only that no
                // undeleted entry with that id remains, so a removed surcharge may stay on the
                // order flagged as deleted.
                var surchargeId = host.AddSurcharge(send.Stamp(new AddSurchargeRequest(orderId, 1, 0, 0m))).OrderSurchargeId;
                Assert.Contains(store.Orders.GetById(orderId).Surcharges, s => s.Id == surchargeId && !s.Deleted);
                host.RemoveSurcharges(send.Stamp(new RemoveSurchargesRequest(orderId, new IdList { surchargeId })));
                Assert.DoesNotContain(store.Orders.GetById(orderId).Surcharges, s => s.Id == surchargeId && !s.Deleted);
                host.SetTaxExempt(send.Stamp(new SetTaxExemptRequest(orderId, true, "T-1")));
                Assert.True(store.Orders.GetById(orderId).TaxExempt);
                host.ApplyPayment(send.Stamp(new ApplyPaymentRequest(orderId, 1, 5m, 0m, null, PaymentSource.Default, till, false)));
                host.CashDrawerPaidInOut(send.Stamp(new CashDrawerPaidInOutRequest(till, 20m, 1, false, "Change")));
                host.SkimCash(send.Stamp(new SkimCashRequest(till, 9, DateTime.UtcNow, 50m, 9)));
                // The till is read once and kept. The later CheckedOut assertions read this same
                // instance, so the test expects the host to update the till in place rather than
                // replace it.
                var drawer = store.Tills.GetByNumber(till);
                Assert.Equal("Change", Assert.Single(drawer.PaidInOuts).Description);
                Assert.Equal(50m, Assert.Single(drawer.CashSkims).Amount);

                host.SendOrder(send.Stamp(new SendOrderRequest(orderId, false)));
                host.CloseOrder(send.Stamp(new CloseOrderRequest(orderId, till)));
                host.Checkout(send.Stamp(new CheckoutRequest(9, till, 75m, 0m, 9, false, CheckoutType.Employee, false)));
                Assert.True(drawer.CheckedOut);
                host.UndoCheckout(send.Stamp(new UndoCheckoutRequest(till, 4)));
                Assert.False(drawer.CheckedOut);
                // Reopening works here because the order was closed above; the refusal test shows
                // the same request is refused with OrderOpenException while the order is still
                // open.
                host.ReopenOrder(send.Stamp(new ReopenOrderRequest(orderId, 0, false, false, till)));
                Assert.False(store.Orders.GetById(orderId).Closed);

                // House accounts, bank deposits and the in-house codes are the frontend service's.
                register.FrontendService.HouseAccounts["1001"] = JObject.FromObject(new { Id = 3, Number = "1001", Name = "Acme", IsActive = true, Balance = 0m, EnforceLimit = false, Limit = (decimal?)null });
                Assert.Equal("Acme", host.GetHouseAccountByNumber(send.Stamp(new GetHouseAccountByNumberRequest("1001"))).Account.Name);
                host.ChargeHouseAccount(send.Stamp(new ChargeHouseAccountRequest("1001", orderId, 2, 12.5m, store.BusinessDate)));
                Assert.Equal(12.5m, (decimal)register.FrontendService.HouseAccounts["1001"]["Balance"]);
                host.RemoveHouseAccountSale(send.Stamp(new RemoveHouseAccountSaleRequest(orderId, 2)));
                Assert.Equal(0m, (decimal)register.FrontendService.HouseAccounts["1001"]["Balance"]);

                // The deposit is upserted without an id. The id it receives is learned from
                // GetDeposits over the single business date and used to delete it, after which the
                // same query returns nothing.
                host.UpsertDeposit(send.Stamp(new UpsertDepositRequest(new Deposit { BusinessDate = store.BusinessDate, Amount = 300m, Bag = "A7", DepositTypeId = 1 })));
                var deposit = Assert.Single(host.GetDeposits(send.Stamp(new GetDepositsRequest(new DateRange(store.BusinessDate, store.BusinessDate)))).Deposits);
                Assert.Equal("A7", deposit.Bag);
                host.DeleteDeposits(send.Stamp(new DeleteDepositsRequest(new IdList { deposit.Id })));
                Assert.Empty(host.GetDeposits(send.Stamp(new GetDepositsRequest(new DateRange(store.BusinessDate, store.BusinessDate)))).Deposits);

                // Redemption is checked as a cycle. A second redeem of the same code is refused,
                // an unredeem frees it, and the third redeem must succeed again. Promotion 6
                // matches the id the code was registered with.
                register.FrontendService.AddPromotionCode("SAVE5", 6);
                Assert.Equal(6, host.GetSingleUsePromotionByCode(send.Stamp(new GetSingleUsePromotionByCodeRequest("SAVE5", SingleUsePromotionProcessor.Syrator))).SingleUsePromotion.PromotionId);
                host.RedeemSingleUsePromotionCode(send.Stamp(new RedeemSingleUsePromotionCodeRequest("SAVE5", orderId, SingleUsePromotionProcessor.Syrator, 6, null)));
                Assert.Throws<SingleUsePromotionCodeAlreadyRedeemedException>(() => host.RedeemSingleUsePromotionCode(send.Stamp(new RedeemSingleUsePromotionCodeRequest("SAVE5", orderId, SingleUsePromotionProcessor.Syrator, 6, null))));
                host.UnredeemSingleUsePromotionCode(send.Stamp(new UnredeemSingleUsePromotionCodeRequest("SAVE5", SingleUsePromotionProcessor.Syrator, null)));
                host.RedeemSingleUsePromotionCode(send.Stamp(new RedeemSingleUsePromotionCodeRequest("SAVE5", orderId, SingleUsePromotionProcessor.Syrator, 6, null)));
            });
        }

        /// <summary>
        /// Each step takes something onto an order and removes it again, using local ids 4001, 4002
        /// and 4003 for the three orders it opens.
        /// </summary>
        [Fact]
        public void AnOrdersDiscountDonationPaymentAdjustmentRefundAndDepositAreTakenAndUndoneAndTheDrawerUnassigned()
        {
            Run((register, host, send) =>
            {
                var store = register.Store;
                var till = host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                var orderId = NewOrder(host, send, till);
                // Discount 1 is an order-granularity comp at rate 0.5, so on the single 4.50 item
                // it comes to 4.50 × 0.5 = 2.25.
                var discountId = host.ApplyDiscount(send.Stamp(new ApplyDiscountRequest { OrderId = orderId, DiscountId = 1, OrderItemIds = new IdList(), Source = DiscountSource.Other })).OrderDiscountId;
                Assert.Equal(2.25m, store.Orders.GetById(orderId).Discounts.GetById(discountId).Amount);
                host.RemoveDiscounts(send.Stamp(new RemoveDiscountsRequest(orderId, new IdList { discountId })));
                host.AssociateCharity(send.Stamp(new AssociateCharityRequest(orderId, 1, 9)));
                Assert.Single(store.Orders.GetById(orderId).Donations);
                // The payment of 1 is adjusted to 2. The adjustment returns the id of a new detail
                // on the payment, and the payment's amount becomes the adjusted 2 rather than 1 +
                // 2 = 3.
                var paymentId = host.ApplyPayment(send.Stamp(new ApplyPaymentRequest(orderId, 1, 1m, 0m, null, PaymentSource.Default, till, false)));
                var detailId = host.AdjustPayment(send.Stamp(new AdjustPaymentRequest(orderId, paymentId, till, 2m, 0m, null, 0, null)));
                Assert.Contains(store.Orders.GetById(orderId).GetPaymentById(paymentId).Details, d => d.Id == detailId);
                Assert.Equal(2m, store.Orders.GetById(orderId).GetPaymentById(paymentId).Amount);
                // Removal leaves the payment on the order flagged Deleted, so it is still found by
                // id afterwards.
                host.RemovePayments(send.Stamp(new RemovePaymentsRequest(orderId, new List<RemovePaymentDetail> { new RemovePaymentDetail(paymentId, till) })));
                Assert.True(store.Orders.GetById(orderId).GetPaymentById(paymentId).Deleted);
                host.ReportCardTransactionProcessed(send.Stamp(new CardTransactionProcessedRequest(true, Syrator.Credit.MerchantAccountType.Default, 0, true)));
                var refundId = NewOrder(host, send, till, 4002);
                host.BeginRefund(send.Stamp(new BeginRefundRequest(refundId, 1)));
                Assert.True(store.Orders.GetById(refundId).Refund);
                var depositOrderId = NewOrder(host, send, till, 4003);
                // The deposit's id is read from the order's NextUniqueId before the request. The
                // returned deposit's id must match it, so the host keeps the id it was given. Its
                // cash payment carries the same id and the amount 2.
                var depositId = store.Orders.GetById(depositOrderId).NextUniqueId;
                var payment = new CashPayment(depositId, 1, till, 2m, 0m, store.BusinessDate, DateTime.Now, 9);
                var deposit = new OrderDeposit { Id = depositId, Amount = 2m, TenderId = 1, EmployeeId = 9, BusinessDateAccepted = store.BusinessDate, DepositTime = DateTime.UtcNow, Payment = payment };
                Assert.Equal(depositId, host.AddOrderDeposit(send.Stamp(new AddOrderDepositRequest(depositOrderId, deposit, 0, till))).Deposit.Id);
                Assert.NotNull(store.Orders.GetById(depositOrderId).Deposits.GetById(depositId));
                host.ReverseOrderDeposit(send.Stamp(new ReverseOrderDepositRequest(depositOrderId, depositId, 2m)));
                // Removing the deposit takes a reversing payment: the id after the deposit's and
                // the negated amount, -2 against the deposit's 2. The deposit then stays on the
                // order flagged Deleted.
                var reversal = new CashPayment(depositId + 1, 1, till, -2m, 0m, store.BusinessDate, DateTime.Now, 9);
                host.RemoveOrderDeposits(send.Stamp(new RemoveOrderDepositsRequest(depositOrderId, null, new RemoveOrderDepositEntries { new RemoveOrderDepositEntry(depositId, reversal) })));
                Assert.True(store.Orders.GetById(depositOrderId).Deposits.GetById(depositId).Deleted);
                // Unassigning drawer 1 from employee 9 leaves the till in the store but no longer
                // tied to a drawer.
                host.UnassignCashDrawer(send.Stamp(new UnassignCashDrawerRequest(9, 1, till)));
                Assert.False(store.Tills.GetByNumber(till).IsAssignedToCashDrawer);
            });
        }

        [Fact]
        public void AnUnknownOrTakenDrawerAnUnknownTillOrPettyAccountIsRefused()
        {
            Run((register, host, send) =>
            {
                // Drawer 2 is not in the settings, so it is refused before any drawer is assigned.
                // Assigning drawer 1 to employee 9 a second time is refused once the first
                // assignment stands.
                Assert.Throws<InvalidCashDrawerException>(() => host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 2, 100m, 0, 4))));
                var till = host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                Assert.Throws<EmployeeAlreadyAssignedCashDrawerException>(() => host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))));
                // Only one till exists, so till + 1 names none. Petty account 2 is unknown even
                // though the till is valid, and the last assertion shows that refused paid-ins
                // leave no entry on the till.
                Assert.Throws<InvalidTillException>(() => host.SkimCash(send.Stamp(new SkimCashRequest(till + 1, 9, DateTime.UtcNow, 50m, 9))));
                Assert.Throws<InvalidTillException>(() => host.CashDrawerPaidInOut(send.Stamp(new CashDrawerPaidInOutRequest(till + 1, 20m, 1, false, "Change"))));
                Assert.Throws<InvalidPettyAccountException>(() => host.CashDrawerPaidInOut(send.Stamp(new CashDrawerPaidInOutRequest(till, 20m, 2, false, "Change"))));
                Assert.Empty(register.Store.Tills.GetByNumber(till).PaidInOuts);
            });
        }

        /// <summary>
        /// Surcharge 2 and id 99 (for a surcharge, promotion or deposit) never exist on the new
        /// order. The order is still open, so a reopen is refused, and the failed AddSurcharge
        /// leaves no surcharge behind.
        /// </summary>
        [Fact]
        public void ASurchargeOrDepositTheOrderDoesNotHoldAndTheReopenOfAnOpenOrderAreRefused()
        {
            Run((register, host, send) =>
            {
                var till = host.AssignCashDrawer(send.Stamp(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                var orderId = NewOrder(host, send, till);
                Assert.Throws<InvalidSurchargeException>(() => host.AddSurcharge(send.Stamp(new AddSurchargeRequest(orderId, 2, 0, 0m))));
                Assert.Throws<OrderSurchargeNotFoundException>(() => host.RemoveSurcharges(send.Stamp(new RemoveSurchargesRequest(orderId, new IdList { 99 }))));
                Assert.Throws<OrderPromotionNotFoundException>(() => host.RemovePromotions(send.Stamp(new RemovePromotionsRequest(orderId, new IdList { 99 }))));
                Assert.Throws<OrderDepositNotFoundException>(() => host.ReverseOrderDeposit(send.Stamp(new ReverseOrderDepositRequest(orderId, 99, 1m))));
                Assert.Throws<OrderOpenException>(() => host.ReopenOrder(send.Stamp(new ReopenOrderRequest(orderId, 0, false, false, till))));
                Assert.Empty(register.Store.Orders.GetById(orderId).Surcharges);
            });
        }

        /// <summary>
        /// Shows a refusal from both sides. The proxy call throws the host's ValidationException
        /// with its error code, and the register's client interface turns the same refusal into a
        /// ClientException carrying the user text.
        /// </summary>
        [Fact]
        public void TheFrontendServiceRefusesAChargePastTheAccountsLimitOrNotAuthorizedWithItsText()
        {
            Run((register, host, send) =>
            {
                // With a balance of 40 and an enforced limit of 50, a 12.5 charge would bring the
                // balance to 52.5, past the limit. It is refused and the balance stays 40.
                register.FrontendService.HouseAccounts["1001"] = JObject.FromObject(new { Id = 3, Number = "1001", Name = "Acme", IsActive = true, Balance = 40m, EnforceLimit = true, Limit = (decimal?)50m });
                var refused = Assert.Throws<ValidationException>(() => host.ChargeHouseAccount(send.Stamp(new ChargeHouseAccountRequest("1001", 1, 2, 12.5m, DateTime.Today))));
                Assert.Equal(ValidationErrorCode.HouseAccountOverLimit, refused.ErrorCode);
                // The register's ChargeHouseAccount goes through the static override connection
                // set in Run, so it reaches the same host as the proxy.
                Assert.Equal(Pos.Windows.Resources.UserMessages.HouseAccountOverLimit,
                    Assert.Throws<Pos.Windows.Exceptions.ClientException>(() => PosWindowsClient.ClientInterface.ChargeHouseAccount("1001", 12.5m, 1, 2)).Message);
                Assert.Equal(40m, (decimal)register.FrontendService.HouseAccounts["1001"]["Balance"]);
                // Account 1002 is inactive, so its charge is refused as not authorized. After both
                // refusals the frontend service has recorded no charge at all.
                register.FrontendService.HouseAccounts["1002"] = JObject.FromObject(new { Id = 4, Number = "1002", Name = "Closed", IsActive = false, Balance = 0m, EnforceLimit = false });
                Assert.Equal(Pos.Windows.Resources.UserMessages.HouseAccountChargeNotAuthorized,
                    Assert.Throws<Pos.Windows.Exceptions.ClientException>(() => PosWindowsClient.ClientInterface.ChargeHouseAccount("1002", 5m, 1, 2)).Message);
                Assert.Empty(register.FrontendService.HouseAccountCharges);
            });
        }

        /// <summary>
        /// Orders a 4.50 burger on a new order of the counter lane.
        /// </summary>
        private static long NewOrder(PosServiceProxy host, Sender send, int till, long localId = 4001)
        {
            // Lane 3 is the counter lane of terminal 4. Every later request names the returned
            // order id, not the local id.
            var orderId = host.NewOrder(send.Stamp(new NewOrderRequest(3, Guid.NewGuid(), localId, false, default, null, null, null))).OrderId;
            // One order item for item 1, the burger, priced 4.50, which is the order total the
            // discount test takes half of.
            var items = new OrderItemDetails { new OrderItemDetail(1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers(), 0, 0, "", 0) };
            host.OrderItems(send.Stamp(new OrderItemsRequest(orderId, items, till, false)));
            return orderId;
        }

        /// <summary>
        /// Register 4 hosts the POS service over a location with a counter lane, a burger, cash,
        /// one drawer on the register, a petty account, a surcharge and a manager (Pat, on the
        /// clock); a register's proxy connects to it and the hosting register begins its session.
        /// Each request is sent as register 4 and Pat send it.
        /// </summary>
        private static void Run(Action<HostingRegister, PosServiceProxy, Sender> test)
        {
            // Everything the tests name by id is added here: drawer 1 on terminal 4, petty account
            // 1, surcharge 1, a half-rate order discount and charity 1. Ids outside these lists
            // are what the refusal tests send.
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main", Version = 3 };
            settings.Options.System.Is24HourOperation = true;
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Manager", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", Jobs = { new EmployeeJob { JobId = 2 } } });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger" });
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, Active = true });
            settings.CashDrawers.Add(1, new CashDrawer { Id = 1, Name = "Drawer 1", TerminalId = 4, DrawerNumber = 1 });
            settings.PettyAccounts.Add(1, new PettyAccount { Id = 1, Name = "Change", Type = PettyAccountType.CashIn });
            settings.Surcharges.Add(1, new Surcharge { Id = 1, Name = "Service", Amount = 1m });
            settings.Discounts.Add(1, new Discount { Id = 1, Name = "Half", Type = DiscountType.Comp, Granularity = DiscountGranularity.Order, Rate = 0.5m, Active = true });
            settings.Charities.Add(1, new Charity { Id = 1, Name = "Kids", IsActive = true });
            using (var register = new HostingRegister(settings, 4))
            {
                var store = register.Store;
                // The clock-in is reported straight to the store's host as already processed, so
                // employee 9 is on the clock with job 2 before the proxy sends anything.
                var clockIn = new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false)
                    { LocationId = settings.LocationId, BusinessDate = store.BusinessDate, EmployeeId = 9, TerminalId = 4, Version = EventBase.CurrentFormatVersion };
                store.Host.ReportEvent(store, store, clockIn, false, JournalEntryStatus.Processed);
                // The proxy connects over loopback to the port the hosting register listens on.
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                try
                {
                    connection.Initialize();
                    // The register's own connection class can't be created under Mono (its event
                    // controller reaches the WPF app): one is made without its constructor, over the proxy.
                    var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                    // The POS service property belongs to the base connection type and is set by
                    // reflection, because the uninitialized object has none. With it set, the
                    // register's client interface sends its calls over this proxy.
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    var client = register.Client;
                    // The session gives the register its frontend service's address.
                    PosWindowsClient.ClientInterface.BeginSession(client.Token, client.TerminalType, 4, false, client.SystemInformation);
                    // The test runs only after the session has begun. The Sender stamps every
                    // request with the location id of these settings.
                    test(register, connection.PosService, new Sender(settings.LocationId));
                }
                finally
                {
                    // The override is static, so it is cleared here and a later test in the
                    // process starts without this register's connection.
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }

        /// <summary>
        /// Sends a request as register 4 and Pat do (the client interface's request context).
        /// </summary>
        private sealed class Sender
        {
            private readonly Guid _locationId;

            public Sender(Guid locationId) => _locationId = locationId;

            /// <summary>
            /// Sets the request's context fields in place and returns the same instance, so a
            /// request can be built, stamped and sent in one expression. Any context set before
            /// stamping is overwritten.
            /// </summary>
            public T Stamp<T>(T request) where T : RequestBase
            {
                request.LocationId = _locationId;
                request.TerminalId = 4;
                request.EmployeeId = 9;
                return request;
            }
        }
    }
}
