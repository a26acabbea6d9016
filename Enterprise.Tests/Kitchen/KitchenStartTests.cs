using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Kitchen;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Models;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.State.Data;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.DataAccess.Kitchen;
using Pos.Windows.Enums;
using Syrator.Foundation;
using Enterprise.Tests.PaymentDevices;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using EventProcessor = Pos.Windows.Eventing.EventProcessor;
using Item = Pos.Item;
using Job = Pos.Job;
using KitchenQueue = Pos.KitchenQueue;
using KitchenTerminal = Pos.Clients.KitchenTerminal;
using KitchenView = Pos.KitchenView;
using Lane = Pos.Lane;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen program (120_PosKitchen/Kitchen.csproj): the Kitchen.cfg it ships, and its client
    /// as the start creates it, whose state takes the location's events as its connection hands
    /// them to the event processor, and shows on the kitchen terminal's view what the kitchen
    /// state (StateRepositoryBase, which KitchenStateRepository extends) reads from it. The
    /// connection, the registrar's subscription manager and the kitchen state itself reach WPF
    /// (PosApp, WPF colours) and don't run under Mono.
    /// </summary>
    [Collection("Run apart")] // the running kitchen client and the state processor it registers are the process's
    public class KitchenStartTests
    {
        [Fact]
        public void TheShippedKitchenCfgLoadsAsTheKitchenSettings()
        {
            var shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "120_PosKitchen", "Start", "Kitchen.cfg");
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            var file = Syrator.Foundation.Settings.GetFileName(directory, "Kitchen");
            File.Copy(shipped, file);

            var settings = Syrator.Foundation.Settings.Load<KitchenClientSettings>(file);
            Assert.Equal(2, settings.TerminalNumber);
            Assert.False(settings.DisableTopMost);
            var endPoint = (IPEndPointSettings)settings.Connection.EndPoint;
            Assert.Equal("127.0.0.1:10051", endPoint.Host + ":" + endPoint.Port);
            Directory.Delete(directory, true);
        }

        [Fact]
        public void TheKitchenLogsUnderLogsAsItsShippedAppConfigSays()
        {
            // The start's logging as KitchenApp.CreateServices adds it (KitchenApp is a WPF app, which Mono can't load).
            var shipped = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "120_PosKitchen", "Start", "App.config"));
            FreshDomain.Run(() => Enterprise.Tests.Register.RegisterStartTests.LogAsTheStart(@"Logs\Kitchen"), shipped);
        }

        [Fact]
        public void TheStartsClientRunsTheKitchenStateAndItsConnectionReachesTheScreen()
        {
            var connectivity = new ConnectivityModel(NullLogger<IConnectivityModel>.Instance);
            var client = KitchenClient.Create(null, connectivity, NullLoggerFactory.Instance);

            Assert.Same(client, KitchenClient.Instance);
            var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
            Assert.Same(PosWindowsClient.ClientInterface, typeof(StateProcessor).GetProperty("State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(processor));
            // The subscription manager hands the connection's Connected to the client's model, on
            // which the main model reads the kitchen state.
            var connected = 0;
            connectivity.Connected += (sender, args) => connected++;
            client.ConnectivityViewModel.Connection_Connected(null, EventArgs.Empty);
            Assert.Equal(1, connected);
            Assert.Equal(string.Empty, connectivity.StatusMessage);
        }

        [Fact]
        public void AnOrderSentByARegisterIsShownOnTheKitchensView()
        {
            var client = Start();
            Deliver(client, OrderEvents().Take(5).ToArray());
            Assert.Empty(Shown());

            Deliver(client, Stamp(new SendOrderEvent(900L, 12, 0, false, false)));

            var order = Assert.Single(Shown());
            Assert.Equal(900L, order.OrderId);
            Assert.Equal(new[] { 1, 2 }, order.Items.Select(i => i.Id));
        }

        [Fact]
        public void ABumpedItemStaysOnItsOrderAndABumpedOrderLeavesTheView()
        {
            var client = Start();
            Deliver(client, OrderEvents().ToArray());
            var kitchenOrderId = Assert.Single(Shown()).Id;

            Deliver(client, Stamp(new BumpItemEvent(5, kitchenOrderId, 900L, 1)));
            Assert.Equal(new[] { true, false }, Assert.Single(Shown()).Items.Select(i => i.IsBumped));

            Deliver(client, Stamp(new BumpOrderEvent(5, kitchenOrderId, 900L)));
            Assert.Empty(Shown());
        }

        [Fact]
        public void ABumpedOrderIsListedForRecallAndShownAgainOnceRecalled()
        {
            var client = Start();
            Deliver(client, OrderEvents().ToArray());
            var kitchenOrderId = Assert.Single(Shown()).Id;
            Deliver(client, Stamp(new BumpOrderEvent(5, kitchenOrderId, 900L)));
            var queue = PosWindowsClient.ClientInterface.KitchenQueues[5];
            Assert.Equal(kitchenOrderId, Assert.Single(PosWindowsClient.ClientInterface.GetPreviouslyBumpedOrdersBySentTime(queue)).Id);

            Deliver(client, Stamp(new RecallKitchenOrderEvent(5, kitchenOrderId, 900L, DateTime.Now)));

            Assert.Equal(kitchenOrderId, Assert.Single(Shown()).Id);
        }

        /// <summary>
        /// The kitchen's status to the maintenance service (141), from 179's monitor as the registrar
        /// builds it: once connected (as the start tells it) 141 reads the kitchen connected and
        /// running, with its location, terminal and log folder; with the data center down (as the
        /// subscription manager tells it), running but not fully operational.
        /// </summary>
        [Fact]
        public void TheKitchensStatusGoesToTheMaintenanceServiceWhileItRuns()
        {
            var client = Start();
            using (var maintenance = new Enterprise.Tests.Maintenance.MaintenancePipe())
            using (var monitor = maintenance.MonitorOf(client))
            {
                monitor.HandleConnected();

                var message = Assert.Single(maintenance.Received);
                Assert.Equal((_location, 7, (short)2, "Kitchen", maintenance.Folder), (message.LocationId, message.TerminalId, message.TerminalNumber, message.TerminalDescription, message.TerminalLogFileFolder));
                Assert.Equal(Syrator.Maintenance.WindowsService.Constants.ServiceConnectivityStatus.KitchenConnected, maintenance.Status.ServiceConnectivityStatus);
                Assert.True(maintenance.Monitoring.IsKitchenRunning);

                monitor.HandleDisconnect();
                Assert.False(maintenance.Received.Last().FullyOperational);
                Assert.True(DateTime.Now - maintenance.Monitoring.KitchenLastHeartBeatReceived < TimeSpan.FromSeconds(1));
                Assert.False(maintenance.Monitoring.IsKitchenRunning);
            }
        }

        /// <summary>
        /// The start's client, in a location whose burger goes to the grill queue (5), shown on
        /// view 6 of kitchen terminal 7, the terminal its session is with; register 4 takes the orders.
        /// </summary>
        private static KitchenClient Start()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid() };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Terminals.Add(7, new KitchenTerminal { Id = 7, Name = "Grill", Active = true, PrimaryKitchenViewId = 6 });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", DisplayName = "Pat" });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill" });
            settings.KitchenViews.Add(6, new KitchenView { Id = 6, Name = "Grill", QueueId = 5 });
            settings.VideoGroups.Add(8, new VideoGroup { Id = 8, Name = "Hot", KitchenQueueIds = new IdList { 5 } });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger", VideoGroupId = 8 });

            // The kitchen's Kitchen.cfg beside the program names the location.
            var shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "120_PosKitchen", "Start", "Kitchen.cfg");
            var cfg = Syrator.Foundation.Settings.GetFileName(AppDomain.CurrentDomain.BaseDirectory, "Kitchen");
            File.Copy(shipped, cfg, true);
            var kitchenSettings = Syrator.Foundation.Settings.Load<KitchenClientSettings>(cfg);
            kitchenSettings.LocationId = _location = settings.LocationId;
            kitchenSettings.Save();
            var client = KitchenClient.Create(null, new ConnectivityModel(NullLogger<IConnectivityModel>.Instance), NullLoggerFactory.Instance);
            // The settings its Initialize loads (Initialize reaches WPF).
            typeof(Syrator.Foundation.Component).GetProperty("Settings").SetValue(client, kitchenSettings);
            File.Delete(cfg);
            // What the state load (the location's settings) and the session (the terminal's id) give it.
            PosWindowsClient.ClientInterface.Assign(settings);
            PosWindowsClient.ClientInterface.CurrentTerminalId = 7;
            return client;
        }

        /// <summary>
        /// Register 4's order 900 of two burgers, sent to the kitchen.
        /// </summary>
        private static IEnumerable<EventBase> OrderEvents()
        {
            yield return Stamp(new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false));
            yield return Stamp(new AssignCashDrawerEvent(1, 9, 0, 100m));
            yield return Stamp(new NewOrderEvent(Guid.NewGuid(), 900L, 3, Guid.Empty, 0));
            yield return Stamp(new OrderItemEvent(new OrderItem { Id = 1, OrderId = 900L, ItemId = 1, Quantity = 1, Price = 4.50m }));
            yield return Stamp(new OrderItemEvent(new OrderItem { Id = 2, OrderId = 900L, ItemId = 1, Quantity = 1, Price = 4.50m }));
            yield return Stamp(new SendOrderEvent(900L, 12, 0, false, false));
        }

        /// <summary>
        /// The location of the store whose events the kitchen takes.
        /// </summary>
        private static Guid _location;

        private static EventBase Stamp(EventBase evt)
        {
            evt.LocationId = _location;
            evt.BusinessDate = DateTime.Today;
            evt.EmployeeId = 9;
            evt.TerminalId = evt is BumpOrderEvent || evt is BumpItemEvent || evt is RecallKitchenOrderEvent ? 7 : 4;
            evt.Version = EventBase.CurrentFormatVersion;
            return evt;
        }

        /// <summary>
        /// The events as the connection's event controller hands them on: to the event processor
        /// the registrar registers, which runs them on the state processor the start registered.
        /// </summary>
        private static void Deliver(KitchenClient client, params EventBase[] events)
        {
            var eventProcessor = new EventProcessor(client, null, NullLogger<EventProcessor>.Instance);
            foreach (var evt in events)
            {
                Assert.True(eventProcessor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed, "EventController Process Event", ClientSynchronizationTaskFailureReasons.EventProcessingFailure));
            }
        }

        /// <summary>
        /// The orders of the kitchen terminal's view, as the kitchen state reads them.
        /// </summary>
        private static List<IKitchenOrder> Shown()
        {
            var kitchenState = new StateRepositoryBase(NullLogger<Pos.Windows.Interfaces.IKitchenStateRepositoryBase>.Instance);
            kitchenState.Initialize();
            return kitchenState.GetAllDisplayedKitchenOrders();
        }
    }
}
