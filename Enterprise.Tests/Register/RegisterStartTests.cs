using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientServiceProxy;
using Pos.InStoreClientService.Data;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Service;
using LocationSettings = Pos.Settings.LocationSettings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Service;
using Pos.Windows.Tasks;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Services;
using Syrator.Extensions.DependencyInjection;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Enterprise.Tests.PaymentDevices;
using Pos.Windows.Logging;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Item = Pos.Item;
using Job = Pos.Job;
using Lane = Pos.Lane;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using KitchenTerminal = Pos.Clients.KitchenTerminal;
using ClientStatus = Pos.Clients.ClientStatus;
using TerminalType = Pos.Clients.TerminalType;
using KitchenQueue = Pos.KitchenQueue;
using KitchenView = Pos.KitchenView;
using VideoGroup = Pos.VideoGroup;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's start (186_PosRegister/Start) as far as it runs without WPF: the register's
    /// client, running the terminal's state over its client interface. Its initialization cannot
    /// run under Mono: the register's connection (179's PosWindowsClientConnection) reaches the WPF
    /// app (PosApp) as it is created; nor can the start's services: the in-store API's MediatR
    /// scan of Enterprise meets its WPF types; nor the registrar, whose subscription manager (the
    /// state load) reads PosApp's provider. The in-store frontend services the start registers
    /// before the client initializes run here, and so do its connect (186's connections manager
    /// over the connection manager the registrar registers), its hosting of the in-store POS
    /// service (186's PosServiceSurrogate), the register's and the kitchen's sessions and the
    /// connection's synchronization against it, an order taken and sent, the hosting register
    /// restarted over its PosRegister.db (the day's journal replayed), the order bumped in the kitchen, paid
    /// and closed as the terminals' states follow the events the service raises, its sales summary
    /// from the service, and the scheduled end of day through the prerequisites monitor, with the
    /// register's link to the service host standing in for its connection.
    /// </summary>
    [Collection("Run apart")] // the static service host and the running register client
    public class RegisterStartTests
    {
        [Fact]
        public void TheStartRunsTheRegistersStateOverItsClientInterface()
        {
            var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);

            Assert.Same(client, PosWindowsClient.Instance);
            // The state runs over the client interface the services read (whose PrintHost prints the chits).
            var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
            Assert.Same(PosWindowsClient.ClientInterface, typeof(StateProcessor).GetProperty("State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(processor));
        }

        [Fact]
        public void TheStartsFeatureFlagsAreTheStoredOnesThatTheServicesRead()
        {
            // The access key needs the terminal's location, which the shipped Register.cfg leaves empty.
            var cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.cfg");
            // Once the watcher of an earlier start lets go of it (a write it refuses leaves the file empty under Mono).
            var shipped = HostingRegister.WhenUnwatched(() => File.ReadAllText(cfg));
            HostingRegister.WhenUnwatched(() => { File.WriteAllText(cfg, shipped.Replace(Guid.Empty.ToString(), Guid.NewGuid().ToString())); return cfg; });
            // The start's registrations stay in a locator of their own.
            var locator = Syrator.Services.ServiceProvider.Instance;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            try
            {
                var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "start" + Guid.NewGuid().ToString("N"));
                schema.Initialize();
                new FeatureFlagRepository(new KeyValueRepository<string, FeatureFlagModel, IRegisterKeyValueSchemaManager>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<string, FeatureFlagModel>>.Instance))
                    .AddFeatureFlags(new List<FeatureFlag> { new FeatureFlag("Register.SomeFeature", true) });
                var services = new ServiceCollection().AddLogging().AddSingleton<IRegisterKeyValueSchemaManager>(schema).BuildServiceProvider();
                var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);

                var featureFlags = RegisterStart.RegisterInStoreFrontendServices(services, PosWindowsClient.ClientInterface);

                Assert.Same(featureFlags, Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>());
                var flags = Syrator.Services.ServiceProvider.Instance.GetService<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();
                Assert.True(flags.GetValue("register.somefeature"));
                Assert.False(flags.GetValue("Register.OtherFeature"));
                // No frontend service until the session gives its address.
                Assert.Null(Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFrontendServiceFactory>().CreateService());

                // The role assignment the registrar builds (over the start's topology and client settings)
                // makes the register it promotes to backup primary self-sufficient, in PosRegister.db.
                var topology = RegisterStart.RegisterInStoreTopologyService(services, client);
                new TerminalRoleAssignmentService(client, flags, topology, Syrator.Services.ServiceProvider.Instance.GetService<IClientSettingsService>(),
                    NullLogger<TerminalRoleAssignmentService>.Instance).PromoteToBackupPrimary(new Pos.InStoreClientService.Data.BackupEndpointDetails());
                Assert.True(topology.IsSelfSufficient());
                Assert.True(new KeyValueRepository<Guid, ClientSettingsModel, IRegisterKeyValueSchemaManager>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<Guid, ClientSettingsModel>>.Instance)
                    .GetById(PosWindowsClient.ClientInterface.LocationId).IsSelfSufficient);
            }
            finally
            {
                // The start's watcher of Register.cfg and its heartbeat end with the test.
                (Syrator.Services.ServiceProvider.Instance.GetService<Pos.Windows.Service.IPosClientSettingsProvider>() as IDisposable)?.Dispose();
                Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>()?.Dispose();
                (Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>() as IDisposable)?.Dispose();
                Syrator.Services.ServiceProvider.Instance = locator;
                HostingRegister.WhenUnwatched(() => { File.WriteAllText(cfg, shipped); return cfg; });
            }
        }

        /// <summary>
        /// The order confirmation display configuration the start registers, filled as its view
        /// model fills it when the ordering view shows it (that step reads PosApp's provider, which
        /// Mono cannot load): a row for each display of the terminal's state, with the terminals
        /// eligible to claim it, named and claimable as the state holds them.
        /// </summary>
        [Fact]
        public void TheOrderConfirmationDisplayConfigurationListsTheTerminalsThatMayClaimEachDisplay()
        {
            var state = new ClientInterface { Terminals = new Pos.Clients.Terminals { [4] = new RegisterTerminal { Id = 4, Name = "Register 4" }, [5] = new RegisterTerminal { Id = 5, Name = "Register 5" } } };
            state.Options.System.OrderConfirmationDisplays.Add(new OrderConfirmationDisplayOptions
            {
                Id = 1, Name = "Drive thru", Model = OrderConfirmationDisplayModel.Delphi, DefaultTerminalId = 5, LimitRegisters = true,
                EligibleTerminalIds = new EligibleTerminals { new EligibleTerminal { Id = 4, TerminalId = 4 }, new EligibleTerminal { Id = 5, TerminalId = 5 } },
            });
            var services = RegisterStart.AddOrderConfirmationDisplayConfiguration(new ServiceCollection().AddLogging().AddSingleton<IClientInterface>(state)).BuildServiceProvider();

            var configuration = services.GetRequiredService<Pos.Windows.Interfaces.OrderConfirmationDisplay.IOrderConfirmationDisplayConfigurationViewModel>();
            var displays = configuration.OrderConfirmationDisplayConfigurationModel.GetOrderConfirmationDisplayTerminalsModels().Select(model =>
            {
                var display = services.GetRequiredService<Pos.Windows.Interfaces.OrderConfirmationDisplay.IOrderConfirmationDisplayTerminalsViewModel>();
                display.SetModels(model);
                return display;
            });

            var drivethru = Assert.Single(displays);
            Assert.Equal("Drive thru", drivethru.OrderConfirmationDisplayName);
            Assert.Equal(1, drivethru.ReleaseOrderConfirmationDisplayTerminalViewModel.OrderConfirmationDisplayId);
            Assert.Equal(new[] { ("Register 4", false), ("Register 5", true) }, drivethru.OrderConfirmationDisplayTerminalViewModels.Select(t => (t.TerminalName, t.IsTerminalClaimable)));
        }

        /// <summary>
        /// The user defined buttons' template the start merges and the three indicator
        /// images their view model hands them are in the library's WPF resources under the names
        /// their pack URIs give (WPF cannot load the dictionary under Mono): the compiled dictionary
        /// names the button's type and its content part.
        /// </summary>
        [Fact]
        public void TheUserDefinedButtonsTemplateTheStartMergesAndTheirImagesAreInTheLibrary()
        {
            var library = typeof(Pos.Windows.CustomControls.Constants.UserDefinedControlConstants).Assembly;
            var resources = new Dictionary<string, byte[]>();
            using (var reader = new System.Resources.ResourceReader(library.GetManifestResourceStream(library.GetName().Name + ".g.resources")))
                foreach (System.Collections.DictionaryEntry entry in reader)
                    using (var stream = (Stream)entry.Value) { var bytes = new MemoryStream(); stream.CopyTo(bytes); resources[(string)entry.Key] = bytes.ToArray(); }
            byte[] Resource(string packUri)
            {
                var match = System.Text.RegularExpressions.Regex.Match(packUri, "^(?:pack://application:,,,)?/([^;]+);component/(.+)$");
                Assert.Equal(library.GetName().Name, match.Groups[1].Value);
                Assert.True(resources.TryGetValue(match.Groups[2].Value.ToLowerInvariant(), out var bytes), packUri);
                return bytes;
            }

            var dictionary = System.Text.Encoding.UTF8.GetString(Resource(Path.ChangeExtension(Pos.Windows.Ordering.Resources.ResourcePaths.UserDefinedButtonControl, ".baml")));
            Assert.Contains("Pos.Windows.CustomControls.UserDefinedButtonControl", dictionary);
            Assert.Contains("PART_ButtonContentControl", dictionary);
            foreach (var image in new[] { Pos.Windows.CustomControls.Constants.UserDefinedControlConstants.CheckMarkImageSource, Pos.Windows.CustomControls.Constants.UserDefinedControlConstants.NotConvoImageSource, Pos.Windows.CustomControls.Constants.UserDefinedControlConstants.NotSignImageSource })
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Resource(image).Take(4));
        }

        [Fact]
        public void TheStartSurvivesTheServiceHostDownAndCompletesItsConnectOnceTheHostIsUp()
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            var unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            var port = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();
            var host = new TcpListener(IPAddress.Loopback, port);
            try
            {
                var client = CreateInitializedClient();
                var link = new ServiceHostLink(port);
                RegisterConnectionManager(client, link);

                // Nothing listens on the service host's end point: the start goes on.
                var connections = RegisterStart.Connect(client, NullLoggerFactory.Instance);
                Assert.False(connections.RegisterConnectionsInitializationComplete);

                // The host comes up and the connection's reconnect gets through.
                host.Start();
                link.Connect();
                Assert.True(connections.RegisterConnectionsInitializationComplete);

                // As the master, whose register connection is the server connection it connected:
                // past its state's initialization it is not connected again (019's Connect would
                // drop its session), and its connections' initialization completes.
                var connects = 0;
                link.Connected += (sender, args) => connects++;
                client.IsMaster = true;
                var master = RegisterStart.Connect(client, NullLoggerFactory.Instance);
                master.StateInitializedSuccessfully();
                Assert.True(SpinWait.SpinUntil(() => master.RegisterConnectionsInitializationComplete, 5000));
                Assert.Equal(0, connects);
            }
            finally
            {
                host.Stop();
                Syrator.Services.ServiceProvider.Instance = locator;
            }
        }

        [Fact]
        public void TheStartsConnectionInitializationCompletesOnceWhenALaterReconnectFails()
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            var host = new TcpListener(IPAddress.Loopback, 0);
            host.Start();
            try
            {
                var client = CreateInitializedClient();
                var link = new ServiceHostLink(((IPEndPoint)host.LocalEndpoint).Port);
                RegisterConnectionManager(client, link);
                var initialized = 0;

                // The host is up: the start connects and its connections' initialization completes.
                RegisterStart.Connect(client, NullLoggerFactory.Instance, connections => connections.ServerConnectionInitialized += (sender, args) => initialized++);
                Assert.Equal(1, initialized);

                // Later the connection is lost and its reconnect fails: the start's initialization is not run again.
                link.FailReconnect();
                Assert.Equal(1, initialized);
            }
            finally
            {
                host.Stop();
                Syrator.Services.ServiceProvider.Instance = locator;
            }
        }

        [Fact]
        public void TheHostingRegisterAndTheKitchenConnectTheOrderIsBumpedPaidAndClosedAndTheEndOfDayMovesEveryState()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main", Version = 3 };
            settings.Options.Location.Country = "US";
            settings.Options.System.Is24HourOperation = true;
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
            var white = new ColorInfo(0xff, 0xff, 0xff);
            settings.Terminals.Add(7, new KitchenTerminal { Id = 7, Number = 2, Name = "Grill", Active = true, PrimaryKitchenViewId = 6, Resolution = new SizeInfo(1920, 1080), SplitViewDividerColor = white });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            var salt = Encryptor.GenerateSalt();
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", PinSalt = salt, Pin = Encryptor.Hash("1234", salt), Jobs = { new EmployeeJob { JobId = 2 } } });
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill", KeyIngredientSummaryBorderColor = white, KeyIngredientSummaryCountBackgroundColor = white,
                KeyIngredientSummaryCountColor = white, KeyIngredientSummaryTextBackgroundColor = white, KeyIngredientSummaryTextColor = white });
            settings.KitchenViews.Add(6, new KitchenView { Id = 6, Name = "Grill", QueueId = 5, OrderCardBackgroundColor = white, OrderCardBorderColor = white, OrderCardRecalledBorderColor = white,
                BumpNumberColor = white, ModifierItemColor = white, SentItemColor = white, HeldItemColor = white, VoidedItemColor = white, UnsentItemColor = white });
            settings.VideoGroups.Add(8, new VideoGroup { Id = 8, Name = "Hot", KitchenQueueIds = new IdList { 5 } });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger", VideoGroupId = 8 });
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, Active = true });
            settings.Printers.Add(7, new Printer { Id = 7, Name = "Kitchen", Model = PrinterModel.Epson_TM_T88, InterfaceType = InterfaceType.Ethernet, TcpIpAddress = "127.0.0.1", Width = 42, PrintAllItems = true });
            var yesterday = DateTime.Today.AddDays(-1);
            settings.ScheduledEvents.Add(1, new EndOfDayEvent { Id = 1, Active = true, ScheduledTime = yesterday.AddHours(22) });
            var printerListener = new TcpListener(IPAddress.Loopback, 9100);
            var printed = new List<byte>();
            var printer = ReceiptPrintingTests.StartPrinter(printerListener, printed);
            HostingRegister register;
            try
            {
                register = new HostingRegister(settings, 4);
            }
            catch
            {
                // The printer's port is free again for the tests that print: the printer takes one
                // last connection and ends.
                new TcpClient("127.0.0.1", 9100).Close();
                printer.Join();
                printerListener.Stop();
                throw;
            }
            {
                PosServiceClientConnection connection = null, kitchenConnection = null;
                PosWindowsClientConnection kitchenLink = null;
                RegisterClient client = null;
                ClientInterface state = null, kitchen = null;
                ServiceHostLink link = null;
                IConnectionManager connectionManager = null;
                Pos.Register.Eventing.IRegisterSubscriptionManager subscriptions = null;
                var informations = new System.Collections.Concurrent.ConcurrentQueue<Pos.Windows.EventArguments.TerminalInformationEventArgs>();
                try
                {
                    // The register hosts the POS service over the frontend service's newer settings, at
                    // its own location, and is the master.
                    Assert.True(register.Client.IsMaster);
                    var store = register.Store;
                    Assert.Equal((4, settings.LocationId), (store.Version, store.LocationId));
                    // The store before the terminals connect: yesterday's business date, Pat on the clock with till 1.
                    store.BusinessDate = yesterday;
                    foreach (var evt in new EventBase[] { new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false), new AssignCashDrawerEvent(1, 9, 0, 100m) })
                    {
                        evt.LocationId = settings.LocationId;
                        evt.BusinessDate = yesterday;
                        evt.EmployeeId = 9;
                        evt.TerminalId = 4;
                        evt.Version = EventBase.CurrentFormatVersion;
                        store.Host.ReportEvent(store, store, evt, false, JournalEntryStatus.Processed);
                    }

                    // The terminals connect to the register's service (after each start of it).
                    void ConnectTerminals()
                    {
                        connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                        kitchenConnection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                        connection.Initialize();
                        // As the register's connection creates its proxy (PosWindowsClientConnection.CreateProxies).
                        connection.PosService.QueueEventSubscriptions = true;
                        var registerConnection = (PosWindowsClientConnection)FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                        typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                        ClientInterface.ConnectionOverride = registerConnection;
                        client = register.Client;
                        state = PosWindowsClient.ClientInterface;

                        // As the connection's OnConnected: the session (the register's terminal by its
                        // number), its status, then the server status (the frontend service answers).
                        state.BeginSession(client.Token, client.TerminalType, 4, false, client.SystemInformation);
                        Assert.Equal(4, state.CurrentTerminalId);
                        link = new ServiceHostLink(register.Port, connection.PosService) { IsConnectedToDataCenter = connection.PosService.GetServerStatus().Online, RegisterConnection = registerConnection };
                        Assert.NotNull(Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>().CreateService());
                        Assert.Equal(!register.FrontendService.Down, link.IsConnectedToDataCenter);

                        // What the registrar builds over the connection: its synchronization tasks (global
                        // and group settings, the remote event task, the state), in the connection's
                        // synchronization and in what the service manager initializes.
                        connectionManager = RegisterConnectionManager(client, link);
                        // The start's in-store topology (PosRegister.db), which the registrar's terminal status service takes.
                        var topology = RegisterStart.RegisterInStoreTopologyService(register.Services, client);
                        var status = new TerminalStatusService(connectionManager, Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(),
                            state, state, Syrator.Services.ServiceProvider.Instance.GetService<IInStoreTopologyService>(), Pos.InStoreClientService.Hosting.Sessioning.SessionManager.Instance,
                            client, NullLogger<TerminalStatusService>.Instance);
                        var remoteEvents = new RemoteEventSubscriptionManager(connectionManager, state, client, ConnectionPreference.ServerConnection);
                        Syrator.Services.ServiceProvider.Instance.RegisterInstances(new INeedInitialization[] { remoteEvents });
                        var synchronization = new ClientSynchronizationManager(new IClientSynchronizationTask[]
                            {
                                new GlobalSettingsService(connectionManager, state, null, NullLogger<GlobalSettingsService>.Instance, null),
                                new GroupSettingsService(connectionManager, state, null, NullLogger<GroupSettingsService>.Instance, null),
                                remoteEvents, new SimpleStateService(state, connectionManager)
                            }, connectionManager, ConnectionPreference.ServerConnection, client, new RetryingScheduledTaskManager(60000), NullLoggerFactory.Instance, () => true, false);
                        Syrator.Services.ServiceProvider.Instance.RegisterInstance<IServerClientSynchronizationManager>(synchronization);
                        // The start initializes the service manager and connects; on each connection the
                        // subscription manager runs the connection's synchronization.
                        var serviceManager = new PosWindowsClientServiceManager(connectionManager, new RetryingScheduledTaskManager(60000), NullLoggerFactory.Instance, null, null,
                            Syrator.Services.ServiceProvider.Instance, client);
                        serviceManager.Initialize();
                        link.Connect();
                        // As the connection's OnConnected: the master is connected to its own service, in
                        // the master's register mode that its topology keeps.
                        Assert.True(status.SetConnectedToServer());
                        Assert.Equal(RegisterMode.Master, topology.GetRegisterMode());
                        synchronization.Synchronize(SynchronizationType.Connection);
                        Assert.True(synchronization.IsSynchronized);
                        // Past the first synchronization the master is online in the topology it shares with its service.
                        Assert.True(status.HandleSynchronizationSuccess());
                        Assert.Contains(topology.CurrentInStoreTopology.GetTerminals(), t => t.Id == 4 && t.IsMaster);
                        Assert.NotNull(state.GlobalSettings);
                        Assert.Equal(2, state.GetEmployeeState(9).CurrentJob.JobId);
                        // The master reported its own status to its host: the store's record of it is online.
                        Assert.Equal(ClientStatus.Online, store.GetTerminalState(4).Status.ClientStatus);

                        // The register's own subscription manager, as the start subscribes it (here once
                        // connected: its handler of the register connection's Connected reaches WPF),
                        // over the registrar's terminal status and service manager: the terminals'
                        // information goes to the hub's publisher. The master's state is initialized:
                        // its register connection, the one connected, is not connected again, and its
                        // connections' initialization completes, the maintenance service's upgrade asking
                        // the frontend service (the stand-in, which has no in-store client configuration).
                        Syrator.Services.ServiceProvider.Instance.RegisterInstance<ITerminalStatusService>(status);
                        Syrator.Services.ServiceProvider.Instance.RegisterInstance<IServiceManager>(serviceManager);
                        status.TerminalInformationChanged += (sender, args) => informations.Enqueue(args);
                        var connections = new Pos.Register.Connectivity.RegisterConnectionsInitializationManager(connectionManager, client, UpgradeService.Instance,
                            NullLogger<Pos.Register.Connectivity.RegisterConnectionsInitializationManager>.Instance);
                        subscriptions = RegisterStart.SubscribeRegister(register.Services, client, connections);
                        var initialized = new ManualResetEventSlim();
                        connections.RegisterConnectionsInitializationCompleted += (sender, args) => initialized.Set();
                        var connects = 0;
                        link.Connected += (sender, args) => connects++;
                        connections.StateInitializedSuccessfully();
                        Assert.True(initialized.Wait(10000));
                        Assert.Equal((0, true, RegisterMode.Master), (connects, link.IsConnected, topology.GetRegisterMode()));

                        // The kitchen (terminal 2), over its own connection, begins its session, reports
                        // its status and loads the state; the host's events reach its state as they
                        // reach the register's.
                        kitchenConnection.Initialize();
                        kitchenLink = (PosWindowsClientConnection)FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                        typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(kitchenLink, kitchenConnection.PosService);
                        kitchen = new ClientInterface { LocationId = settings.LocationId };
                        kitchen.Context = new TerminalContext(kitchen);
                        HostingRegister.StandInForInitialize(kitchen);
                        link.OtherTerminal = new StateProcessor(kitchen, kitchen, new EventProcessorFactory(kitchen, kitchen, new OperationValidatorFactory(kitchen, kitchen)), () => NullLoggerFactory.Instance);
                        AtTheKitchen(() =>
                        {
                            kitchen.BeginSession(client.Token, TerminalType.Kitchen, 2, false, client.SystemInformation);
                            kitchen.UpdateTerminalStatus(ClientStatus.Online);
                            kitchen.GetCurrentState();
                        });
                        Assert.Equal(7, kitchen.CurrentTerminalId);
                        // The kitchen's status reached the publisher through the master's terminal information.
                        Assert.Contains(informations, i => i.TerminalId == 7 && i.Status == ClientStatus.Online);

                        // The registrar's status reporting over its status service: at its timer's tick the
                        // master reports the terminals' statuses to its host again, and a record the host
                        // lost (the register's) is set again.
                        store.GetTerminalState(4).Status = new Pos.State.Terminal.TerminalStatus(ClientStatus.Offline) { Id = 4 };
                        new Pos.Windows.TerminalStatusReportingService.TerminalStatusReportingService(state, status, connectionManager,
                            NullLogger<Pos.Windows.TerminalStatusReportingService.TerminalStatusReportingService>.Instance).OnTimerTick(null);
                        Assert.Equal(ClientStatus.Online, store.GetTerminalState(4).Status.ClientStatus);
                    }

                    void AtTheKitchen(Action request)
                    {
                        Exception error = null;
                        var thread = new Thread(() =>
                        {
                            ClientInterface.ConnectionOverride = kitchenLink;
                            try { request(); } catch (Exception e) { error = e; }
                        });
                        thread.Start();
                        thread.Join();
                        Assert.Null(error);
                    }

                    ConnectTerminals();

                    // The in-store hub comes up: a client of it receives what the register's publisher
                    // kept for it, the kitchen's status among it.
                    using (Microsoft.Owin.Hosting.WebApp.Start(new Microsoft.Owin.Hosting.StartOptions(register.HubUrl), app =>
                        new InStore.SignalR.SignalRStartup(NullLogger<InStore.SignalR.SignalRStartup>.Instance, NullLogger<InStore.SignalR.InStoreHub>.Instance).Configuration(app, settings.LocationId.ToString())))
                    {
                        var hubClient = new InStore.SignalR.InStoreHubClientInterface(NullLogger<InStore.SignalR.InStoreHubClientInterface>.Instance, new Enterprise.Tests.SignalRHub.SignalRHubTests.NoService(), settings.LocationId.ToString());
                        var broadcasts = new System.Collections.Concurrent.ConcurrentQueue<Newtonsoft.Json.Linq.JObject>();
                        Microsoft.AspNet.SignalR.Client.HubProxyExtensions.On<InStore.SignalR.HubReplyData>(hubClient.InitializeHubConnection(register.HubUrl), "OnBroadcastReceived",
                            reply => broadcasts.Enqueue(Newtonsoft.Json.Linq.JObject.Parse(reply.Reply)));
                        hubClient.ConnectToHubWithRetry().Wait();
                        Assert.True(hubClient.JoinSecondaryGroup().Result);
                        Assert.True(register.Services.GetRequiredService<Pos.Register.Eventing.IStateEventsPublisher>().ForceFlush());
                        Assert.True(SpinWait.SpinUntil(() => broadcasts.Any(b => ((string)b["$type"]).Contains("TerminalStatusInfo") && (int)b["Id"] == 7
                            && (ClientStatus)(int)b["Status"]["ClientStatus"] == ClientStatus.Online), 10000));
                        // At exit (179's ShutdownApplication, which reaches WPF) the register leaves the hub: its
                        // publisher's hub client, which the start registered, disconnects, and the hub tells its clients.
                        var left = new ManualResetEventSlim();
                        Microsoft.AspNet.SignalR.Client.HubProxyExtensions.On<InStore.SignalR.HubConnectionStatus>(hubClient.Proxy, "OnClientDisconnected", status => left.Set());
                        Assert.True(Syrator.Services.ServiceProvider.Instance.ResolveInstance<InStore.SignalR.IInStoreHubClientInterface>(false)?.DisconnectFromHub());
                        Assert.True(left.Wait(10000));
                        hubClient.DisconnectFromHub();
                    }

                    // Pat logs in, orders a burger and sends it (the chit prints); the kitchen shows
                    // it and bumps the item and the order; Pat pays cash and closes the order: each
                    // request waits until the terminal's state has applied the event the host raised.
                    Assert.Equal(LoginStatus.Success, state.Login(LoginType.Pin, "1234").Status);
                    // The master's information, with Pat logged in there, goes to the publisher.
                    Assert.Contains(informations, i => i.TerminalId == 4 && i.EmployeeId == 9 && i.Status == ClientStatus.Online);
                    var orderId = state.NewOrder();
                    state.OrderItems(orderId, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
                    state.SendOrder(9, orderId);
                    var kitchenOrder = Assert.Single(kitchen.GetKitchenQueueState(5).KitchenOrders.Values);
                    var item = Assert.Single(kitchenOrder.Items);

                    // The register restarts during the day, its frontend service down: a second start over the same
                    // PosRegister.db replays the day's journal, with the open order and its item, Pat
                    // on the clock and the business date; the kitchen sees the order again once it
                    // reconnects.
                    kitchenConnection.Terminate();
                    connection.Terminate();
                    kitchenConnection = connection = null;
                    subscriptions.UnSubscribe();
                    register.Dispose();
                    register = new HostingRegister(settings, 4, register.Database, service => service.Down = true);
                    store = register.Store;
                    Assert.Equal(yesterday, store.BusinessDate);
                    // The location's name is the frontend service's that the first start kept.
                    Assert.Equal(register.FrontendService.LocationName, store.LocationSystemName);
                    Assert.False(store.Orders.GetById(orderId).Closed);
                    Assert.Equal(1, store.Orders.GetById(orderId).Entries.Items.Single().ItemId);
                    ConnectTerminals();
                    // The service comes back: the host's check (its timer's, each minute) raises the change to its
                    // terminals, which see the data center online without reconnecting; the end of day is no longer held for it.
                    var kitchenOnline = false;
                    kitchenConnection.PosService.ServerStatusChanged += e => kitchenOnline = e.ServerStatus.Online;
                    Assert.False(kitchenConnection.PosService.GetServerStatus().Online);
                    Assert.True(new EndOfDayPrerequisitesMonitor(client, connectionManager).GetEndOfDayPrerequisitesStatus().HasFlag(EndOfDayPrerequisiteStatus.NotConnectedToInternet));
                    register.FrontendService.Down = false;
                    Assert.True(register.Surrogate.IsConnectedToDataCenter());
                    Assert.True(SpinWait.SpinUntil(() => link.IsConnectedToDataCenter && kitchenOnline, 5000));
                    Assert.Equal(kitchenOrder.Id, Assert.Single(kitchen.GetKitchenQueueState(5).KitchenOrders.Values).Id);
                    Assert.Equal(LoginStatus.Success, state.Login(LoginType.Pin, "1234").Status);
                    AtTheKitchen(() => kitchen.BumpItem(5, kitchenOrder.Id, item.Id));
                    Assert.True(store.GetKitchenQueueState(5).KitchenOrders[kitchenOrder.Id].Items[0].IsBumped);
                    AtTheKitchen(() => kitchen.BumpOrder(5, kitchenOrder.Id));
                    Assert.Empty(store.GetKitchenQueueState(5).KitchenOrders.Values.Where(o => !o.IsBumped));
                    state.ApplyPayment(orderId, 1, 5m, 0m, 1);
                    var order = state.Orders.GetById(orderId);
                    Assert.Equal(0.50m, order.Change);
                    state.CloseOrder(9, orderId, 1, 0, null, null, false);

                    Assert.True(order.Closed);
                    Assert.True(store.Orders.GetById(orderId).Closed);
                    Assert.True(printer.Join(10000));
                    Assert.Contains("1 Burger\n", System.Text.Encoding.ASCII.GetString(printed.ToArray()));
                    // The closed order's receipt (182's OrderingPrintHelper.PrintReceipt, as the close
                    // calls it) first rolls combo components' prices onto their combos; its loyalty step
                    // reaches WPF. The burger, the host's first entry, is no component.
                    Assert.Equal(4.50m, new RollUpComboComponentPricesTask(order, state).Execute().Entries.Items.Single().Price);

                    // The register's sales summary: the host's generator of the report type builds it
                    // over the hosting register's state, and the register prints what it receives.
                    var sales = (Pos.Reports.RegisterSalesData)state.Report(Pos.Reporting.ReportType.RegisterSummary);
                    Assert.Equal(4.50m, sales.Summaries[Pos.Reports.SummaryType.TotalSales].Total);
                    var lines = ReportingService.GetReportPrintJob(sales, Pos.Reporting.ReportType.RegisterSummary).Items.OfType<PrintJob.LeftAndRightLine>();
                    Assert.Contains(lines, l => l.Left == "Total sales" && l.Right.EndsWith("4.50"));

                    // A late order, paid and closed while the kitchen still makes it.
                    var lateChit = ReceiptPrintingTests.StartPrinter(printerListener, printed);
                    var late = state.NewOrder();
                    state.OrderItems(late, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
                    state.SendOrder(9, late);
                    state.ApplyPayment(late, 1, 5m, 0m, 1);
                    state.CloseOrder(9, late, 1, 0, null, null, false);
                    Assert.True(lateChit.Join(10000));
                    var lateKitchenOrder = Assert.Single(store.GetKitchenQueueState(5).KitchenOrders.Values, o => !o.IsBumped);

                    // Yesterday's end of day, scheduled on the master: its prerequisites hold (the
                    // host connected, its journal processed, the data center online, the register
                    // loaded), and the store, the register and the kitchen take the next business date.
                    var monitor = new EndOfDayPrerequisitesMonitor(client, connectionManager);
                    monitor.SetRegisterDoneLoading(true);
                    Syrator.Services.ServiceProvider.Instance.RegisterInstance<IEndOfDayPrerequisitesMonitor>(monitor);
                    Assert.Equal(EndOfDayPrerequisiteStatus.ReadyToRunEndOfDay, monitor.GetEndOfDayPrerequisitesStatus());
                    var completed = store.GetSourceNextSequence(4) + 1;
                    var shift = store.GetEmployeeState(9).Shifts.CurrentShift.Id;
                    var scheduledItems = typeof(EndOfDayPrerequisitesMonitor).Assembly.GetType("Pos.Register.ScheduledItemService");
                    scheduledItems.GetMethod("Initialize", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new RegisterEndOfDayService(NullLogger<IEndOfDayService>.Instance, RegisterStart.CreateKitchenOrder24HourService(register.Services)) });
                    scheduledItems.GetMethod("ProcessScheduledEvents", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

                    Assert.Equal(DateTime.Today, store.BusinessDate);
                    Assert.True(SpinWait.SpinUntil(() => state.GetSourceNextSequence(4) == completed && kitchen.GetSourceNextSequence(4) == completed, 5000));
                    // Each terminal's application service hands the completed end of day it applied
                    // to its end-of-day service (it reads the WPF app's services): the terminal's
                    // state takes the new business date, and it synchronizes again, which resumes the
                    // events its connection ignored since: an order taken now reaches its state and the kitchen.
                    new RegisterEndOfDayService(NullLogger<IEndOfDayService>.Instance).OnCompleted(4, 9, store.BusinessDate, null, 4);
                    Assert.Equal(DateTime.Today, state.BusinessDate);
                    AtTheKitchen(() => kitchen.GetCurrentState()); // the kitchen's own synchronization after its end of day
                    // The new date's state, the store's and as the register and the kitchen load it: no
                    // order of the day before, of its kitchen orders only the late one this 24-hour
                    // location keeps open, and Pat, still on the clock, on the new date's shifts with the job.
                    foreach (var today in new DataSet[] { store, state, kitchen })
                    {
                        Assert.Equal((DateTime.Today, false, false, shift, 2), (today.BusinessDate, today.Orders.ContainsKey(orderId), today.Orders.ContainsKey(late),
                            today.GetEmployeeState(9).Shifts.CurrentShift.Id, today.GetEmployeeState(9).CurrentJob.JobId));
                        Assert.Equal(lateKitchenOrder.Id, Assert.Single(today.GetKitchenQueueState(5).KitchenOrders.Values).Id);
                    }

                    var nextChit = ReceiptPrintingTests.StartPrinter(printerListener, printed);
                    var next = state.NewOrder();
                    state.OrderItems(next, 1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers());
                    state.SendOrder(9, next);
                    Assert.Contains(kitchen.GetKitchenQueueState(5).KitchenOrders.Values, o => !o.IsBumped);
                    Assert.True(nextChit.Join(10000));
                    // The end of day cleared the journal of the previous business date.
                    var journal = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IJournaledStateService>();
                    Assert.Empty(journal.GetJournalEntrySequences(yesterday));
                    Assert.NotEmpty(journal.GetJournalEntrySequences(DateTime.Today));

                    // A restart replays the new date's journal into the same state; at this 24-hour
                    // location the register's start (its connection's Connected) hands the late
                    // kitchen order back to the store again, which keeps it once.
                    Func<object> day = () => (store.BusinessDate, string.Join(",", store.Orders.Keys), store.GetEmployeeState(9).Shifts.CurrentShift.Id,
                        string.Join(",", store.GetKitchenQueueState(5).KitchenOrders.Keys));
                    var before = day();
                    kitchenConnection.Terminate();
                    connection.Terminate();
                    kitchenConnection = connection = null;
                    subscriptions.UnSubscribe();
                    register.Dispose();
                    register = new HostingRegister(settings, 4, register.Database);
                    store = register.Store;
                    ConnectTerminals();
                    RegisterStart.CreateKitchenOrder24HourService(register.Services).PersistKDSOrdersOnRegisterStart();
                    Assert.Equal(before, day());
                    Assert.False(store.GetKitchenQueueState(5).KitchenOrders[lateKitchenOrder.Id].IsBumped);
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    subscriptions?.UnSubscribe();
                    printerListener.Stop();
                    kitchenConnection?.Terminate();
                    connection?.Terminate();
                    register.Dispose();
                }
            }
        }

        /// <summary>
        /// The heartbeat the start runs at the interval Register.cfg keeps: posted to the frontend
        /// service (the stand-in) as the register's terminal, no faster than that interval; with the
        /// service down it reads unhealthy only once the allowance has passed, and healthy once the
        /// service is back.
        /// </summary>
        [Fact]
        public void TheRegistersHeartbeatGoesAtItsIntervalAndReadsTheFrontendServiceDownThenBack()
        {
            WithHeartbeatInterval(300, () =>
            {
                using (var register = new HostingRegister(HeartbeatSettings(), 4))
                {
                    // The terminal of the register's session (which its connection begins: it reaches WPF).
                    PosWindowsClient.ClientInterface.CurrentTerminalId = 4;
                    var heartbeat = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
                    var heartbeats = register.FrontendService.Heartbeats;
                    Assert.True(SpinWait.SpinUntil(() => heartbeats.Count >= 1, 10000));
                    var first = DateTime.UtcNow;
                    var seen = heartbeats.Count;
                    // Two more heartbeats: the second at least an interval after the first of them.
                    Assert.True(SpinWait.SpinUntil(() => heartbeats.Count >= seen + 2, 10000));
                    Assert.True(DateTime.UtcNow - first >= TimeSpan.FromMilliseconds(300));
                    Assert.All(heartbeats, h => Assert.Equal(new KeyValuePair<int, string>(4, "00:00:00.3000000"), h));
                    Assert.True(heartbeat.IsHealthy);

                    register.FrontendService.Down = true;
                    Assert.True(SpinWait.SpinUntil(() => !heartbeat.IsHealthy, 10000));
                    Assert.True(DateTimeOffset.UtcNow - heartbeat.Status.LastSuccessfulHeartbeat >= Pos.Windows.Service.HeartbeatService.CommunicationOverheadAllowance);

                    register.FrontendService.Down = false;
                    Assert.True(SpinWait.SpinUntil(() => heartbeat.IsHealthy, 10000));
                }
            });
        }

        /// <summary>
        /// The register's status to the maintenance service (141), from 179's monitor as the registrar
        /// builds it over the start's services: once connected (as the start tells it) 141 reads the
        /// register connected and running, with its location, terminal, log folder and addresses, and
        /// hears it again at the monitor's interval; with the data center down (as the subscription
        /// manager tells it) 141 reads it running but not fully operational.
        /// </summary>
        [Fact]
        public void TheRegistersStatusGoesToTheMaintenanceServiceAtItsIntervalWhileItRuns()
        {
            var settings = HeartbeatSettings();
            using (var register = new HostingRegister(settings, 4))
            using (var maintenance = new Enterprise.Tests.Maintenance.MaintenancePipe())
            using (var monitor = maintenance.MonitorOf(register.Client))
            {
                // What the session, the state load and the global settings' synchronization give it.
                PosWindowsClient.ClientInterface.CurrentTerminalId = 4;
                PosWindowsClient.ClientInterface.Assign(settings);
                var frontendService = new Uri(register.FrontendService.Url);
                PosWindowsClient.ClientInterface.GlobalSettings = new Pos.Global.Settings.GlobalSettings { InternalWebServices = { UpgradeServiceUrl = new Uri(frontendService, "upgService").ToString() } };

                monitor.HandleConnected();

                var first = DateTime.UtcNow;
                var message = Assert.Single(maintenance.Received);
                Assert.Equal((settings.LocationId, 4, (short)4, "Register", maintenance.Folder), (message.LocationId, message.TerminalId, message.TerminalNumber, message.TerminalDescription, message.TerminalLogFileFolder));
                Assert.Equal((frontendService, new Uri(frontendService, "upgService")), (message.IsfsUrl, message.UpgradeServiceUrl));
                Assert.Equal(Syrator.Maintenance.WindowsService.Constants.ServiceConnectivityStatus.RegisterConnected, maintenance.Status.ServiceConnectivityStatus);
                Assert.True(maintenance.Monitoring.IsRegisterRunning);
                Assert.True(SpinWait.SpinUntil(() => maintenance.Received.Count >= 2, 10000));
                Assert.True(DateTime.UtcNow - first >= TerminalStatusMonitor.StatusInterval - TimeSpan.FromMilliseconds(500));
                Assert.True(maintenance.Received.Last().FullyOperational);

                monitor.HandleDisconnect();
                Assert.False(maintenance.Received.Last().FullyOperational);
                Assert.True(DateTime.Now - maintenance.Monitoring.RegisterLastHeartBeatReceived < TimeSpan.FromSeconds(1));
                Assert.False(maintenance.Monitoring.IsRegisterRunning);
                Assert.Equal(Syrator.Maintenance.WindowsService.Constants.ServiceConnectivityStatus.RegisterConnected, maintenance.Status.ServiceConnectivityStatus);
            }
        }

        /// <summary>
        /// A critical error recorded through the error reporting the register registers goes to
        /// the frontend service (the stand-in) while the heartbeat reads it healthy; one recorded
        /// while the service is down stays recorded, and goes once the service is back.
        /// </summary>
        [Fact]
        public void ACriticalErrorTheRegisterRecordsGoesToTheFrontendServiceWhileItsHeartbeatIsHealthy()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N"))).FullName;
            var configuration = Microsoft.Extensions.Configuration.MemoryConfigurationBuilderExtensions.AddInMemoryCollection(new Microsoft.Extensions.Configuration.ConfigurationBuilder(), new Dictionary<string, string>
            {
                ["ErrorReporting:SqliteConnectionString"] = "Data Source=" + Path.Combine(folder, "ErrorReports.db"),
                ["ErrorReporting:TaskMonitoringIntervalSeconds"] = "1",
            }).Build();
            WithHeartbeatInterval(300, () =>
            {
                using (var register = new HostingRegister(HeartbeatSettings(), 4, services: collection => RegisterStart.AddRemoteErrorReporting(
                    Syrator.Extensions.DependencyInjection.ServiceCollectionExtensions.AddInStoreErrorReporting(collection.AddSingleton<Microsoft.Extensions.Configuration.IConfiguration>(configuration)))))
                {
                    // As PosApp's constructor brings the error-report database up to date.
                    register.Services.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.Persistence.ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
                    PosWindowsClient.ClientInterface.CurrentTerminalId = 4;
                    var errors = register.Services.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingService>();
                    var recorded = register.Services.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.Persistence.ICriticalErrorRepository>();
                    var reporting = register.Services.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingMonitor>();
                    var monitor = RegisterStart.StartCriticalErrorReporting(register.Services);
                    try
                    {
                        errors.ReportCriticalErrorAsync("drawer jammed").GetAwaiter().GetResult();
                        Assert.True(SpinWait.SpinUntil(() => register.FrontendService.CriticalErrors.Contains("drawer jammed") && recorded.GetLimitedAsync(10).Result.Count == 0, 10000));

                        register.FrontendService.Down = true;
                        Assert.True(SpinWait.SpinUntil(() => !reporting.IsRunning, 10000));
                        errors.ReportCriticalErrorAsync("printer offline").GetAwaiter().GetResult();
                        Thread.Sleep(1500);
                        Assert.Equal("printer offline", Assert.Single(recorded.GetLimitedAsync(10).Result).Error);

                        register.FrontendService.Down = false;
                        Assert.True(SpinWait.SpinUntil(() => register.FrontendService.CriticalErrors.Contains("printer offline") && recorded.GetLimitedAsync(10).Result.Count == 0, 10000));
                        Assert.Equal(new[] { "drawer jammed", "printer offline" }, register.FrontendService.CriticalErrors.ToArray());
                    }
                    finally
                    {
                        monitor.Stop();
                    }
                }
            });
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The register's state load (its connection's synchronization over the state service, whose
        /// StateSynchronized the registrar's subscription manager raises as the connection's
        /// Synchronized: it reads PosApp's provider, so the test takes that step) with the start's
        /// labor schedules, the connection to the host lost once the state is loaded: the schedule's
        /// request gets no answer, yet the load completes and the failure is logged.
        /// </summary>
        [Fact]
        public void TheStateLoadCompletesAndLogsTheFailureWhenTheHostDoesNotAnswerTheScheduleRequest()
        {
            var log = new Enterprise.Tests.Maintenance.CapturingLoggerProvider();
            using (var register = new HostingRegister(HeartbeatSettings(), 4, services: s => s.AddSingleton<IConnectionEventService, ConnectionEventService>().AddSingleton<ILoggerProvider>(log)))
            {
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                try
                {
                    connection.Initialize();
                    var registerConnection = (PosWindowsClientConnection)FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    var state = PosWindowsClient.ClientInterface;
                    state.BeginSession(register.Client.Token, register.Client.TerminalType, 4, false, register.Client.SystemInformation);
                    var link = new ServiceHostLink(register.Port) { RegisterConnection = registerConnection };
                    var connectionManager = RegisterConnectionManager(register.Client, link);
                    var stateService = new SimpleStateService(state, connectionManager);
                    var synchronization = new ClientSynchronizationManager(new IClientSynchronizationTask[] { stateService }, connectionManager, ConnectionPreference.ServerConnection,
                        register.Client, new RetryingScheduledTaskManager(60000), NullLoggerFactory.Instance, () => true, false);
                    RegisterStart.RegisterLaborService(register.Services);
                    stateService.StateInitialized += (sender, args) =>
                    {
                        connection.Terminate();
                        connection = null;
                    };
                    stateService.StateSynchronized += (sender, args) => register.Services.GetRequiredService<IConnectionEventService>().RaiseSynchronized();
                    link.Connect();

                    synchronization.Synchronize(SynchronizationType.Connection);
                    Assert.True(synchronization.IsSynchronized);
                    Assert.Contains(log.Messages, m => m.StartsWith("The labor schedule of") && m.Contains("could not be read"));
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection?.Terminate();
                }
            }
        }

        /// <summary>
        /// A location whose register 4 hosts the POS service.
        /// </summary>
        private static LocationSettings HeartbeatSettings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            return settings;
        }

        /// <summary>
        /// Runs with the heartbeat interval kept in Register.cfg, the shipped file put back after.
        /// </summary>
        private static void WithHeartbeatInterval(int milliseconds, Action run)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.cfg");
            var shipped = HostingRegister.WhenUnwatched(() => File.ReadAllText(path));
            var cfg = HostingRegister.WhenUnwatched(() => Syrator.Foundation.Settings.Load<RegisterClientSettings>(path));
            cfg.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds = milliseconds;
            HostingRegister.WhenUnwatched(() => { cfg.Save(); return cfg; });
            try
            {
                run();
            }
            finally
            {
                HostingRegister.WhenUnwatched(() => { File.WriteAllText(path, shipped); return path; });
            }
        }

        [Fact]
        public void TheScheduledEndOfDayWaitsWhileTheServiceHostIsNotConnected()
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            try
            {
                Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);
                var client = CreateInitializedClient();
                client.IsMaster = true;
                var state = PosWindowsClient.ClientInterface;
                var yesterday = DateTime.Today.AddDays(-1);
                state.BusinessDate = yesterday;
                state.ScheduledEvents.Add(1, new EndOfDayEvent { Id = 1, Active = true, ScheduledTime = yesterday.AddHours(22) });
                // The monitor the start registers over the registrar's connection manager.
                var monitor = new EndOfDayPrerequisitesMonitor(client, RegisterConnectionManager(client, new ServiceHostLink(1)));
                monitor.SetRegisterDoneLoading(true);
                Syrator.Services.ServiceProvider.Instance.RegisterInstance<IEndOfDayPrerequisitesMonitor>(monitor);
                var endOfDay = new RegisterEndOfDayService(NullLogger<IEndOfDayService>.Instance);

                // As the main view starts the scheduled items and their timer runs them.
                var scheduledItems = typeof(EndOfDayPrerequisitesMonitor).Assembly.GetType("Pos.Register.ScheduledItemService");
                scheduledItems.GetMethod("Initialize", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { endOfDay });
                scheduledItems.GetMethod("ProcessScheduledEvents", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

                Assert.Equal(EndOfDayPrerequisiteStatus.NotConnectedToServiceHost | EndOfDayPrerequisiteStatus.NotConnectedToInternet
                    | EndOfDayPrerequisiteStatus.NotAllEventSourcesConnected, monitor.GetEndOfDayPrerequisitesStatus());
                Assert.Equal(yesterday, state.BusinessDate);
                Assert.Equal(EndOfDayStatus.NotStarted, endOfDay.Status);
            }
            finally
            {
                Syrator.Services.ServiceProvider.Instance = locator;
            }
        }

        [Fact]
        public void TheRegisterLogsUnderLogsAsItsShippedAppConfigSays() => FreshDomain.Run(() => LogAsTheStart(@"Logs\Register"), ShippedFile("App.config"));

        [Fact]
        public void ACriticalErrorTheRegisterLogsIsRecordedForTheFrontendService() => FreshDomain.Run(LogACriticalError, ShippedFile("App.config"));

        [Fact]
        public void TheRegisterLogsAQueueConnectionStringWithoutItsSecretKey() => FreshDomain.Run(LogAQueueConnectionString, ShippedFile("App.config"));

        /// <summary>
        /// PosApp's first lines over the start's logging (CreateServices' AddLogging; the rest of
        /// CreateServices scans WPF's types), in the files the shipped App.config names beside the
        /// program (under Mono, where the Windows path "&lt;folder&gt;\Logs\Register-..." is one
        /// file name, in the folder itself).
        /// </summary>
        internal static void LogAsTheStart(string pathAndFileNameBase)
        {
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pathAndFileNameBase);
            string[] LogFiles() => Directory.Exists(Path.GetDirectoryName(logs)) ? Directory.GetFiles(Path.GetDirectoryName(logs)).Where(f => f.StartsWith(logs + "-")).ToArray() : new string[0];
            Array.ForEach(LogFiles(), File.Delete);

            using (var services = new ServiceCollection().AddLogging(builder => builder.AddSyratorInStoreLogging(true)).BuildServiceProvider())
            {
                var logger = services.GetRequiredService<ILoggerFactory>().CreateLogger("Pos.Windows.PosApp");
                logger.LogInformation("Logging Initialized.");
                logger.LogInformation("Minimum logging level set to Information");
                logger.LogDebug("A line below the minimum level.");
            }

            var text = File.ReadAllText(Assert.Single(LogFiles()));
            Assert.Contains("[Information] Logging Initialized.", text);
            Assert.Contains("[Information] Minimum logging level set to Information", text);
            Assert.DoesNotContain("below the minimum", text);
            Assert.Equal(Path.GetDirectoryName(logs), Path.GetDirectoryName(Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Extensions.Logging.Legacy.SyratorLegacyLoggingOptions>().PathAndFileNameBase));
        }

        /// <summary>
        /// A connection string whose first segment is its secret key, logged as the property the
        /// start's logging masks.
        /// </summary>
        private static void LogAQueueConnectionString()
        {
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Logs\Register");
            string[] LogFiles() => Directory.Exists(Path.GetDirectoryName(logs)) ? Directory.GetFiles(Path.GetDirectoryName(logs)).Where(f => f.StartsWith(logs + "-")).ToArray() : new string[0];
            Array.ForEach(LogFiles(), File.Delete);

            using (var services = new ServiceCollection().AddLogging(builder => builder.AddSyratorInStoreLogging(true)).BuildServiceProvider())
            {
                services.GetRequiredService<ILoggerFactory>().CreateLogger("Pos.Windows.PosApp").LogInformation("Queue at {messageQueueConnectionString}", "SecretKey=k3y;Endpoint=queue");
            }

            var text = File.ReadAllText(Assert.Single(LogFiles()));
            Assert.Contains("Endpoint=queue", text);
            Assert.DoesNotContain("k3y", text);
        }

        /// <summary>
        /// PosApp's first steps over the start's logging and error reporting: the error reporting
        /// service registered, its database made (here a new one); then a critical error logged.
        /// </summary>
        private static void LogACriticalError()
        {
            var database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ErrorReporting:SqliteConnectionString"] = "Data Source=" + database,
            }).Build();
            using (var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration)
                .AddLogging(builder => builder.AddSyratorInStoreLogging(true)).AddInStoreErrorReporting().BuildServiceProvider())
            {
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(services.GetRequiredService<IErrorReportingService>());
                services.GetRequiredService<ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();

                services.GetRequiredService<ILogger<RegisterStartTests>>().LogCritical("The register met an error it cannot recover from.");

                var errors = new List<CriticalError>();
                for (var i = 0; i < 100 && errors.Count == 0; i++, Thread.Sleep(100)) errors = services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result;
                Assert.Contains("The register met an error it cannot recover from.", Assert.Single(errors).Error);
            }
        }

        private static string ShippedFile(string name) => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "186_PosRegister", "Start", name));

        /// <summary>
        /// The register's client with the settings its Initialize loads (the rest of Initialize
        /// creates its connection, which reaches WPF).
        /// </summary>
        private static RegisterClient CreateInitializedClient()
        {
            var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);
            typeof(Syrator.Foundation.Component).GetProperty("Settings").SetValue(client, new RegisterClientSettings());
            return client;
        }

        /// <summary>
        /// The connection manager the registrar registers, over the client's one connection.
        /// </summary>
        private static IConnectionManager RegisterConnectionManager(IPosWindowsClient client, ServiceHostLink link)
        {
            var details = new ConnectionDetails(link);
            var connectionManager = new ConnectionManager(details, details, client);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IConnectionManager>(connectionManager);
            return connectionManager;
        }

        /// <summary>
        /// The register's link to the service host where its connection (179's
        /// PosWindowsClientConnection, which reaches the WPF app as it is created) would be: it
        /// connects over TCP to the host's end point on this machine and fails as the connection
        /// does (ConnectException) when nothing listens there.
        /// </summary>
        private sealed class ServiceHostLink : IBoundEventProcessor, IExecuteConnectionRequests, IEventReceiver
        {
            private readonly int _port;
            private readonly PosServiceProxy _eventRouter;
            private bool _processing;

            public ServiceHostLink(int port, PosServiceProxy eventRouter = null)
            {
                _port = port;
                _eventRouter = eventRouter;
            }

            public event EventHandler Connected;
            public event EventHandler Disconnected;
            public event EventHandler ReconnectFailed;
            public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;
            public event EventHandler ServerStatusChanged;

            public IExecuteConnectionRequests Connection => this;
            public IEventReceiver EventReceiver => this;
            public PosServiceProxy EventRouter => _eventRouter;
            public bool ListenToAllTopics => true;
            public IPosService PosRepository => null;
            public bool IsConnected { get; private set; }
            public bool IsConnectedToDataCenter { get; set; }

            /// <summary>
            /// Another terminal's state processor (the kitchen's), which the host's events reach as
            /// its own connection would hand them on.
            /// </summary>
            public StateProcessor OtherTerminal { get; set; }
            public bool IsConnectedToMaster => false;
            public bool IsConnectedToServiceHost => IsConnected;

            /// <summary>
            /// The register's connection, on which the link runs its requests, as the connection runs them on itself.
            /// </summary>
            public PosWindowsClientConnection RegisterConnection { get; set; }

            public void Connect()
            {
                try
                {
                    using (var tcp = new TcpClient())
                    {
                        tcp.Connect(IPAddress.Loopback, _port);
                    }
                }
                catch (SocketException e)
                {
                    throw new ConnectException("127.0.0.1:" + _port, e);
                }

                IsConnected = true;
                Connected?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// As the connection's reconnect that finds the host down: it reports ReconnectFailed.
            /// </summary>
            public void FailReconnect()
            {
                IsConnected = false;
                ReconnectFailed?.Invoke(this, EventArgs.Empty);
            }

            public bool ExecuteAndHandleConnectionErrors(Action requestAction)
            {
                if (!IsConnected)
                {
                    return false;
                }

                ExecuteOnThisConnection(requestAction);
                return true;
            }

            public void ExecuteOnThisConnection(Action requestedAction)
            {
                var original = ClientInterface.ConnectionOverride;
                ClientInterface.ConnectionOverride = RegisterConnection ?? original;
                try
                {
                    requestedAction();
                }
                finally
                {
                    ClientInterface.ConnectionOverride = original;
                }
            }

            public void UpdateServerStatus(bool online)
            {
                IsConnectedToDataCenter = online;
            }

            // As the connection's event controller: once the synchronization lets it process, each
            // event goes to the registrar's event processor, over the state processor the start registered.
            public void PauseEventProcessing() => _processing = false;

            public void ResumeEventProcessing() => _processing = true;

            public void Receive(EventBase eventBase)
            {
                OtherTerminal?.ProcessEvent(eventBase, EventProcessOptions.None, JournalEntryStatus.Processed);
                if (_processing)
                {
                    new Pos.Windows.Eventing.EventProcessor(PosWindowsClient.Instance, null, NullLogger<Pos.Windows.Eventing.EventProcessor>.Instance)
                        .ProcessEvent(eventBase, EventProcessOptions.None, JournalEntryStatus.Processed, "EventController Process Event", ClientSynchronizationTaskFailureReasons.EventProcessingFailure);
                    // A completed end of day stops them until a synchronization resumes them (EventController.Process).
                    _processing = !(eventBase is EODCompleteEvent endOfDay && endOfDay.Succeeded);
                }
            }
        }

        /// <summary>
        /// The context of the kitchen's state (its terminal), as its client (PosWindowsClient) gives it.
        /// </summary>
        private sealed class TerminalContext : IDataSetContext
        {
            private readonly ClientInterface _state;

            public TerminalContext(ClientInterface state) => _state = state;

            public int EmployeeId => _state.CurrentEmployeeId;

            public int TerminalId => _state.CurrentTerminalId;
        }
    }
}
