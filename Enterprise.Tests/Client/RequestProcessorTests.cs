using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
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
using Lane = Pos.Lane;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;

namespace Enterprise.Tests.Client
{
    /// <summary>
    /// A register's requests, sent through its PosServiceProxy over 019's messaging (TCP on
    /// loopback), answered by the in-store POS service and its RequestProcessor against the store state.
    /// </summary>
    [Collection("Short connect timeouts")]
    public class RequestProcessorTests
    {
        private class HostCallback : IHostCallback
        {
            public void OnSettingsChanged()
            {
            }
        }

        private static T From<T>(T request) where T : RequestBase
        {
            request.TerminalId = 4;
            request.EmployeeId = 9;
            return request;
        }

        [Fact]
        public void RegisterOrdersSendsPaysClosesAndChecksOutThroughTheService()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid() };
            settings.Options.Location.Country = "US";
            settings.Options.Accounting.DrawerCheckout.AllowOpenOrders = false;
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", DisplayName = "Pat" });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger" });
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, Active = true });

            var state = new DataSet();
            state.Assign(settings);
            state.LocationId = settings.LocationId;
            state.BusinessDate = DateTime.Today;
            var stateProcessor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance);
            state.Host = new PosHostDataSet(1, stateProcessor);
            var service = new Pos.Register.Hosting.PosServiceSurrogate(state, settings, null, NullLoggerFactory.Instance);
            state.Context = service;

            // Pat is on the clock with till 1 before the register starts.
            foreach (var evt in new EventBase[] { new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false), new AssignCashDrawerEvent(1, 9, 0, 100m) })
            {
                evt.LocationId = settings.LocationId;
                evt.BusinessDate = DateTime.Today;
                evt.EmployeeId = 9;
                evt.TerminalId = 4;
                evt.Version = EventBase.CurrentFormatVersion;
                stateProcessor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed);
            }

            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var hostSettings = new HostSettings { Surrogates = new List<Surrogate> { service } };
            hostSettings.SetHostEndpoint("127.0.0.1", port, services: new List<byte> { 0, 1 });
            Host.Initialize(NullLoggerFactory.Instance, hostSettings, new HostCallback());
            Host.AllowConnections(true);
            var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = port } }, false, Guid.Empty, Guid.NewGuid());
            try
            {
                connection.Initialize();
                var proxy = connection.PosService;

                long orderId = proxy.NewOrder(From(new NewOrderRequest(3, Guid.NewGuid(), 900L, false, DateTime.MinValue, null, null, null))).OrderId;
                var items = new OrderItemDetails { new OrderItemDetail(1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers(), 0, 0, null) };
                var itemIds = proxy.OrderItems(From(new OrderItemsRequest(orderId, items, 1, false))).EntryIds;
                proxy.SendOrder(From(new SendOrderRequest(orderId, false)));
                int paymentId = proxy.ApplyPayment(From(new ApplyPaymentRequest(orderId, 1, 5m, 0m, null, PaymentSource.Default, 1, false)));

                var order = state.Orders.GetById(orderId);
                Assert.Equal(4.50m, order.Total);
                Assert.Equal(itemIds.Single(), order.Entries.Items.Single().Id);
                Assert.Equal(paymentId, order.Payments.Single().Id);
                Assert.Equal(5m, order.Payments.Single().Amount);

                // The till can't be checked out while its order is open.
                Assert.Throws<Pos.State.Validation.StateValidationException>(() => proxy.Checkout(From(new CheckoutRequest(9, 1, 100m, 0m, 0, false, CheckoutType.Employee, false))));

                proxy.CloseOrder(From(new CloseOrderRequest(orderId, 1)));
                Assert.True(order.Closed);
                Assert.Equal(9, order.OwnerId);

                proxy.Checkout(From(new CheckoutRequest(9, 1, 100m, 0m, 0, false, CheckoutType.Employee, false)));
                Assert.True(state.Tills.Values.Single(t => t.Number == 1).CheckedOut);
            }
            finally
            {
                connection.Terminate();
                Host.Terminate();
            }
        }
    }
}
