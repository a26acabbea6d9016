using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using InStore.CommunicationHub.Common.InstoreAPI;
using InStore.SignalR;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Common.Data.DataAccess;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.DataAccess.Repositories;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.Register.InStoreApi;
using Pos.Register.InStoreApi.RequestHandlers;
using Pos.Register.InStoreApi.RequestHandlers.Orders;
using Pos.Register.InStoreApi.Services;
using Pos.Register.StateSynchronization;
using Pos.State;
using Pos.Windows;
using Enterprise.Tests.SignalRHub;
using MediatR;
using Stubs.InStoreFrontendService;
using Syrator.Foundation.Hosting;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The hosting register as its start (RegisterApp.OnStartup) brings it up on this machine: its
    /// Register.cfg (the location, its terminal number, a Hosting section on a free port of this
    /// machine and the in-store frontend service's address: the stand-in's, which knows the
    /// register's access key), the location's settings kept in its PosRegister.db, the start's
    /// client, its frontend services and its hosting. The client's Initialize (Register.cfg, the
    /// client interface's Initialize, the connection) reaches WPF, which Mono has
    /// not: what it gives is given here. Disposing ends the hosting and puts the shipped files back.
    /// </summary>
    internal sealed class HostingRegister : IDisposable
    {
        private readonly Syrator.Services.ISyratorServiceProvider _locator = Syrator.Services.ServiceProvider.Instance;
        private readonly string _cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.cfg");
        private readonly string _token = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuthorizationToken.dat");
        private readonly string _shipped;
        private readonly string _accessKey;
        private readonly InStoreHubClientInterface _hub;

        /// <param name="services">The start's further services, in PosApp's provider beside these.</param>
        /// <param name="beforeHosting">The start's steps between its frontend services and its hosting.</param>
        public HostingRegister(LocationSettings settings, short terminalNumber, string database = null, Action<InStoreFrontendServiceStandIn> frontendService = null,
            Func<IServiceCollection, IServiceCollection> services = null, Action<HostingRegister> beforeHosting = null)
        {
            _shipped = WhenUnwatched(() => File.ReadAllText(_cfg));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var key = Encoding.UTF8.GetBytes("register-access-key");
            var clientId = AccessKeyLocalStorage.ClientId(settings.LocationId, terminalNumber);
            FrontendService = new InStoreFrontendServiceStandIn(settings.LocationId, Guid.NewGuid(), clientId, key);
            FrontendService.LocationSettingsXml = Syrator.Foundation.XmlSerializer.WriteObject("LocationSettings", settings);
            // Newer than those kept: the register hosts the frontend service's.
            FrontendService.LocationSettingsVersion = settings.Version + 1;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);

            // What the install and the register's earlier runs left: its Register.cfg, its access key
            // and authorization token, and its location's settings in PosRegister.db.
            var cfg = WhenUnwatched(() => Syrator.Foundation.Settings.Load<RegisterClientSettings>(_cfg));
            cfg.LocationId = settings.LocationId;
            cfg.TerminalNumber = terminalNumber;
            cfg.Hosting.SetHostEndpoint("127.0.0.1", Port, services: new List<byte> { 0, 1 });
            cfg.InStoreFrontendServiceSettings.Url = FrontendService.Url;
            cfg.InStoreFrontendServiceSettings.TimeoutMilliseconds = 10000;
            WhenUnwatched(() => { cfg.Save(); return cfg; });
            var storage = new AccessKeyLocalStorage(settings.LocationId, terminalNumber, NullLogger<AccessKeyLocalStorage>.Instance);
            storage.SaveAccessKey(key);
            _accessKey = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $"Syrator_{clientId}.dat");
            var options = new HttpInStoreFrontendServiceOptions { BaseUrl = FrontendService.Url, LocationId = settings.LocationId, TerminalId = 1, Timeout = TimeSpan.FromSeconds(10), Version = "1.0" };
            File.WriteAllText(_token, new InStoreFrontendServiceAuthenticator(options, key, new HmacRequestSigner(clientId, NullLogger<HmacRequestSigner>.Instance)).Authenticate());
            frontendService?.Invoke(FrontendService);
            Database = database ?? "host" + Guid.NewGuid().ToString("N");
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, Database);
            schema.Initialize();
            if (database == null)
            {
                new LocationSettingsRepository(new KeyValueRepository<string, LocationSettingsModel, IRegisterKeyValueSchemaManager>(schema, NullLogger<IRepository<string, LocationSettingsModel>>.Instance))
                    .UpsertSettings(settings);
            }
            // The in-store SignalR hub is down (nothing listens on its address): the store's updates wait.
            probe.Start();
            _hub = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new SignalRHubTests.NoService(), settings.LocationId.ToString());
            HubUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            var publisher = new StateEventsPublisher(_hub, HubUrl, NullLogger<StateEventsPublisher>.Instance);
            probe.Stop();
            var collection = new ServiceCollection().AddLogging().AddSingleton<IRegisterKeyValueSchemaManager>(schema).AddSingleton<IStateEventsPublisher>(publisher).AddSingleton<IInStoreHubClientInterface>(_hub)
                .AddSingleton<IClientInterface>(_ => PosWindowsClient.ClientInterface).AddTransient<IPersistenceCommandsRepository, PersistenceCommandsRepository>().AddRegisterStateSynchronizationServices()
                // The in-store API's (AddInStoreApiServices, whose handler scan reads WPF's types), whose monitor the hosting starts
                // on the master; no in-store API service is installed (Mono has no Windows service control) unless the test's services install one.
                .AddSingleton(typeof(IRegisterApiInterfaceFacade), typeof(IRegisterApiInterfaceFacade).Assembly.GetType("Pos.Register.InStoreApi.RegisterApiInterfaceFacade"))
                .AddSingleton<IRegisterApiInterface, RegisterApiInterface>().AddSingleton<IApiRequestDispatcher, ApiRequestDispatcher>().AddSingleton<IMqttClientService, MqttClientService>()
                .AddSingleton<IInStoreApiMonitoringService, InStoreApiMonitoringService>().AddSingleton<IServiceController, NoWindowsServices>()
                .AddSingleton<INetCoreRuntimeInstallerService, NetCoreRuntimeInstallerService>()
                .AddSingleton<IRequestHandler<ApiRequest<AddOrderPayload>, ApiResponse>, AddOrderHandler>().AddSingleton<IMediator>(sp => new Mediator(sp.GetService));
            Services = (services?.Invoke(collection) ?? collection).BuildServiceProvider();

            // Its read of Register.cfg (the terminal's location), again while a watcher holds the file.
            Client = WhenUnwatched(() => RegisterStart.CreateClient(null, NullLoggerFactory.Instance) is var client && PosWindowsClient.ClientInterface.LocationId == settings.LocationId
                ? client : throw new IOException("Register.cfg not read."));
            typeof(Syrator.Foundation.Component).GetProperty("Settings").SetValue(Client, WhenUnwatched(() => Syrator.Foundation.Settings.Load<RegisterClientSettings>(_cfg)));
            StandInForInitialize(PosWindowsClient.ClientInterface);
            // Its settings provider reads Register.cfg first, again while a watcher may hold the file.
            WhenUnwatched(() => RegisterStart.RegisterInStoreFrontendServices(Services, PosWindowsClient.ClientInterface));
            // The group id provider the start's StartStateServices registers before the hosting (where a test runs that step, it replaces this one).
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<InStoreFrontendService.TerminalClient.Services.IGroupIdProvider>(new InStoreFrontendService.TerminalClient.Services.GroupIdProvider(
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Service.IInStoreFrontendServiceFactory>(true).CreateService(), settings.LocationId, NullLoggerFactory.Instance));
            beforeHosting?.Invoke(this);
            Surrogate = RegisterStart.StartHosting(Services, Client);
        }

        public RegisterClient Client { get; }

        /// <summary>
        /// The start's services (PosApp's provider): the logging, PosRegister.db, the hub's publisher, the state synchronization, the in-store API's and the test's.
        /// </summary>
        public IServiceProvider Services { get; }

        /// <summary>
        /// The name of its PosRegister.db (beside the tests), which a restart opens again.
        /// </summary>
        public string Database { get; }

        public PosServiceSurrogate Surrogate { get; }

        public InStoreFrontendServiceStandIn FrontendService { get; }

        public int Port { get; }

        /// <summary>
        /// The in-store hub's address the register's publisher is given.
        /// </summary>
        public string HubUrl { get; }

        /// <summary>
        /// The store's state of the POS service the register hosts.
        /// </summary>
        public DataSet Store => Surrogate.GetCurrentState(Client.LocationId);

        /// <summary>
        /// The Windows service control, which Mono has not: no service is installed.
        /// </summary>
        private sealed class NoWindowsServices : IServiceController
        {
            public bool IsServiceInstalled(string serviceName) => false;
            public bool IsServiceRunning(string serviceName) => false;
            public void StartService(string serviceName) { }
            public void StopService(string serviceName) { }
        }

        /// <summary>
        /// What ClientInterface.Initialize gives a terminal's state (its logger and order ids): the
        /// start calls it (PosWindowsClient.Initialize), but Mono cannot compile it, as it reads the
        /// WPF app's services (PosApp.ServiceProvider).
        /// </summary>
        public static void StandInForInitialize(ClientInterface state)
        {
            typeof(ClientInterface).GetField("_logger", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(state, new Lazy<ILogger<ClientInterface>>(() => NullLogger<ClientInterface>.Instance));
            typeof(ClientInterface).GetField("_orderIdGenerator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(state, new Pos.State.Ordering.OrderIdGenerator(state));
        }

        /// <summary>
        /// Reads or writes Register.cfg once the start's watcher of it (PosClientSettingsProvider,
        /// which opens it unshared as it changes, on its own thread) lets go of it.
        /// </summary>
        internal static T WhenUnwatched<T>(Func<T> access)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return access();
                }
                catch (Exception e) when ((e is IOException || e.InnerException is IOException) && attempt < 100)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        public void Dispose()
        {
            if (Surrogate != null)
            {
                Host.Terminate();
            }

            // The start's consumer of the store's messages stops receiving.
            Syrator.Services.ServiceProvider.Instance.GetService<Pos.Register.Messaging.RegisterMessageQueueMonitor>()?.Stop();
            // The start's heartbeat stops posting.
            Syrator.Services.ServiceProvider.Instance.GetService<Pos.Windows.Service.IHeartbeatService>()?.Dispose();
            // Its flag service stops following the sessions of the (shared) client interface, whose
            // handlers (the interval manager's, the transition's) would save this start's Register.cfg.
            (Syrator.Services.ServiceProvider.Instance.GetService<Pos.Windows.Service.IInStoreFeatureFlagsService>() as IDisposable)?.Dispose();
            // Its token provider stops refreshing (it writes the AuthorizationToken.dat later starts read).
            (Syrator.Services.ServiceProvider.Instance.GetService<InStoreFrontendService.TerminalClient.Services.IAuthorizationTokenProvider>() as IDisposable)?.Dispose();
            _hub.DisconnectFromHub();
            FrontendService.Dispose();
            // The start's watcher of Register.cfg ends with it, so it doesn't hold the file as
            // another start writes it.
            (Syrator.Services.ServiceProvider.Instance.GetService<Pos.Windows.Service.IPosClientSettingsProvider>() as IDisposable)?.Dispose();
            WhenUnwatched(() => { File.WriteAllText(_cfg, _shipped); return _shipped; });
            File.Delete(_token);
            File.Delete(_accessKey);
            Syrator.Services.ServiceProvider.Instance = _locator;
        }
    }
}
