using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using InStoreFrontendService.Client.Services;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Interfaces;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Hardware.Devices;
using Pos.Register.Alerting;
using Pos.Register.Connectivity;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.DalneTo;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.DataAccess.Repositories;
using Pos.Register.Data.Models;
using Pos.Common.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.DataPublisher;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.Register.InStoreApi;
using Pos.Register.InStoreApi.Services;
using Pos.Register.Service;
using Pos.Register.Service.IsfsOutboxService;
using Pos.Register.DataTracking.PermissionOverrides;
using Pos.Windows.Eventing;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.Models;
using Pos.Register.StateSynchronization;
using Pos.Register.ViewModels;
using Pos.InStoreClientService.Hosting;
using Pos.State;
using Pos.State.Processing;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.IsfsConnectivityStatusService;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.ViewModels.OrderConfirmationDisplay;
using Pos.Windows.Config;
using Pos.Windows.Connectivity;
using Pos.Windows.Logging;
using Pos.Windows.Ordering.Config;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Service;
using Pos.Windows.Utilities;
using Pos.Windows.Tasks;
using InStore.SignalR;
using Syrator.Extensions.DependencyInjection;
using Syrator.Foundation.Hosting;
using Syrator.Extensions.Logging.Legacy;
using Syrator.Hardware;
using Syrator.Integration.Queue;
using Syrator.InStore.Logging.ErrorReporting;

namespace Pos.Register
{
    /// <summary>
    /// The register's start, as RegisterApp runs it: the services, the register's client and the
    /// services that follow it, and the terminal's cash drawers.
    /// </summary>
    internal static class RegisterStart
    {
        /// <summary>
        /// The services the register's parts register, with the settings of app.config
        /// ("pos.logging") and appsettings.json beside the program.
        /// </summary>
        internal static IServiceCollection CreateServices()
        {
            var configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true)
                .Build();
            var logging = (LoggingConfiguration)System.Configuration.ConfigurationManager.GetSection("pos.logging");

            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(configuration);
            // The register's client holds the client interface (created before the client, handed in).
            services.AddSingleton<IClientInterface>(_ => PosWindowsClient.ClientInterface);
            services.AddLogging(builder => builder.SetMinimumLevel(logging?.MinimumLogLevel ?? LogLevel.Information).AddSyratorInStoreLogging(PosApp.GetIsRemoteErrorReportingEnabled<RegisterClientSettings>()));
            services.AddSingleton<ITerminalLoggerFactory, TerminalLoggerFactory>();
            services.AddSingleton<IApplicationValidator, ApplicationValidator>();
            services.AddSingleton<ISyratorApplication>(_ => (ISyratorApplication)Application.Current);
            services.AddSingleton<IApplicationUtility, ApplicationUtility>();
            services.AddInStoreErrorReporting();
            AddRemoteErrorReporting(services);
            services.AddDataAccessServices();
            services.AddSingleton<IDataAccess>(_ => new SqlCeDataAccess(configuration.GetConnectionString("Register")));
            services.AddRegisterAlertingServices();
            services.AddDalneTo();
            services.AddRegisterPublisherServices();
            services.AddRegisterStateSynchronizationServices();
            services.AddInStoreApiServices();
            services.AddSingleton<IEndOfDayService, Pos.Register.Service.RegisterEndOfDayService>();
            // A 24-hour location's open kitchen orders, kept in PosRegister.db's KitchenOrders table
            // at the end of day and handed back to the store at each register start.
            services.AddSingleton(CreateKitchenOrder24HourService);
            // The connection's events as the subscription manager (179) raises them: the main view
            // waits for StateInitialized.
            services.AddSingleton<IConnectionEventService, ConnectionEventService>();
            // The web-call queue (056) the main view starts and the Chef integration fills, and the
            // location's integration settings (kept in PosRegister.db) the registrar reads.
            services.AddIntegrationQueueServices();
            services.AddSingleton<IRepository<string, InStoreSettings<string>>>(provider => new KeyValueRepository<string, InStoreSettings<string>, IRegisterKeyValueSchemaManager>(
                provider.GetRequiredService<IRegisterKeyValueSchemaManager>(), provider.GetRequiredService<ILogger<IRepository<string, InStoreSettings<string>>>>()));
            // The store's state updates go to the in-store SignalR hub (140) at InStoreHub:Url, its
            // clients' token made with the terminal's location; its hub client is the register's, which leaves the hub at exit.
            services.AddSingleton<IInStoreHubClientInterface>(provider => new InStoreHubClientInterface(provider.GetRequiredService<ILogger<InStoreHubClientInterface>>(),
                new CommunicationHubWindowsServiceController(HubConfigurationValues.HubWindowsServiceName), PosWindowsClient.ClientInterface.LocationId.ToString()));
            services.AddSingleton<IStateEventsPublisher>(provider => new StateEventsPublisher(provider.GetRequiredService<IInStoreHubClientInterface>(),
                configuration["InStoreHub:Url"], provider.GetRequiredService<ILogger<StateEventsPublisher>>()));
            // The user defined buttons of the screens (179's UserDefinedControlFactory): one model and
            // view model for each button, each with its own tool tip.
            services.AddTransient<IUserDefinedButtonModel, UserDefinedButtonModel>();
            services.AddTransient<IUserDefinedButtonViewModel, UserDefinedButtonViewModel>();
            services.AddTransient<IButtonToolTipViewModel, ButtonToolTipViewModel>();
            services.AddTransient<IButtonToolTipModel, ButtonToolTipModel>();
            services.AddTransient<IOrderConfirmationDisplayModel, Pos.Register.Models.OrderConfirmationDisplayModel>();
            AddOrderConfirmationDisplayConfiguration(services);
            AddEmployeeCredentialServices(services);
            AddIsfsDependentServices(services);
            return services;
        }

        /// <summary>
        /// The services that take the terminal's in-store frontend service (119's
        /// IIsfsDependentServicesInitializer): the data feed's providers (161) and the order data
        /// feed's settings and credentials (164), which StartClientServices initializes.
        /// </summary>
        internal static IServiceCollection AddIsfsDependentServices(IServiceCollection services)
        {
            services.AddSingleton<IIsfsDependentServicesInitializer, DataFeedComponentInitializer>();
            services.AddSingleton<IIsfsDependentServicesInitializer, Pos.Register.Service.InStoreFrontendService.OrderPublishingServiceInitializer>();
            return services;
        }

        /// <summary>
        /// Critical errors go to the terminal's in-store frontend service, from the factory that
        /// RegisterInStoreFrontendServices registers, while StartCriticalErrorReporting runs their
        /// monitor (the heartbeat reads the service healthy); until then they stay in the
        /// error-report database.
        /// </summary>
        internal static IServiceCollection AddRemoteErrorReporting(IServiceCollection services)
        {
            return services.AddSingleton<IRemoteErrorReportingClient>(provider => new RemoteErrorReportingClient(
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>(false)?.CreateService(),
                provider.GetRequiredService<ILogger<RemoteErrorReportingClient>>()));
        }

        /// <summary>
        /// The order confirmation display configuration that the ordering view shows and its view
        /// reads (one for both), over the displays of the terminal's state, with a view model for
        /// each display and each of its terminals.
        /// </summary>
        internal static IServiceCollection AddOrderConfirmationDisplayConfiguration(IServiceCollection services)
        {
            services.AddSingleton<IOrderConfirmationDisplayConfigurationModel, OrderConfirmationDisplayConfigurationModel>();
            services.AddSingleton<IOrderConfirmationDisplayConfigurationViewModel, OrderConfirmationDisplayConfigurationViewModel>();
            services.AddTransient<IOrderConfirmationDisplayTerminalsViewModel, OrderConfirmationDisplayTerminalsViewModel>();
            services.AddTransient<IOrderConfirmationDisplayTerminalViewModel, OrderConfirmationDisplayTerminalViewModel>();
            services.AddTransient<ReleaseOrderConfirmationDisplayTerminalViewModel>();
            services.AddTransient<ReleaseOrderConfirmationDisplayTerminalModel>();
            return services;
        }

        /// <summary>
        /// What a manager's approval and Set Login resolve (PosApp's provider): the permission
        /// override notifier (179), each override it raises recorded by 166's tracking service, and
        /// the employee credential writer (186) over the register's ISFS outbox in PosRegister.db.
        /// </summary>
        internal static IServiceCollection AddEmployeeCredentialServices(IServiceCollection services)
        {
            services.AddSingleton<IPermissionOverrideTrackingNotificationService>(provider =>
                new PermissionOverrideTrackingNotificationService(provider.GetRequiredService<ILogger<PermissionOverrideTrackingNotificationService>>()));
            services.AddSingleton<IPermissionOverrideTrackingEventNotifier>(provider =>
            {
                var notifier = new PermissionOverrideTrackingEventNotifier();
                var tracking = provider.GetRequiredService<IPermissionOverrideTrackingNotificationService>();
                notifier.PermissionOverrideTrackingRequested += (sender, e) => tracking.SaveOverridePermissionEventLocally(e.PermissionOverride);
                return notifier;
            });
            services.AddSingleton<IIsfsOutboxRepository>(provider => new IsfsOutboxRepository(new KeyValueRepository<string, IsfsOutboxModel, IRegisterKeyValueSchemaManager>(
                provider.GetRequiredService<IRegisterKeyValueSchemaManager>(), provider.GetRequiredService<ILogger<IRepository<string, IsfsOutboxModel>>>()), PosWindowsClient.ClientInterface));
            services.AddSingleton<IWriteEmployeeCredentialService>(provider => new WriteEmployeeCredentialService(PosWindowsClient.ClientInterface,
                provider.GetRequiredService<IIsfsOutboxRepository>(), provider.GetRequiredService<ILogger<WriteEmployeeCredentialService>>()));
            return services;
        }

        /// <summary>
        /// The overrides the tracking service of PosApp's provider records, handed on to the data
        /// lake (163) and the data feeds (161), which look for its provider in the locator.
        /// </summary>
        internal static void RegisterPermissionOverrideTracker(IServiceProvider services)
        {
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Pos.Register.DataLake.IPermissionOverrideTrackerProvider>(new Pos.Register.DataLake.PermissionOverrideTrackerProvider(
                services.GetRequiredService<IPermissionOverrideTrackingNotificationService>()), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
        }

        /// <summary>
        /// The kitchen orders a 24-hour location keeps over the register's client, in PosRegister.db.
        /// </summary>
        internal static IKitchenOrder24HourZalnenorService CreateKitchenOrder24HourService(IServiceProvider provider)
        {
            return new KitchenOrder24HourZalnenorService(PosWindowsClient.ClientInterface,
                new RegisterKeyValueRepository<KitchenOrder24HourZalnenorModel>(provider.GetRequiredService<IRegisterKeyValueSchemaManager>(),
                    provider.GetRequiredService<ILogger<IRepository<Guid, KitchenOrder24HourZalnenorModel>>>()),
                provider.GetRequiredService<ILogger<KitchenOrder24HourZalnenorService>>());
        }

        /// <summary>
        /// The register's client (Register.cfg) over a new client interface, which holds the
        /// terminal's state, with the state processor that runs that state (its chits printed by
        /// the client's PrintController), registered where the event processor resolves it.
        /// </summary>
        internal static RegisterClient CreateClient(IApplicationUtility applicationUtility, ILoggerFactory loggerFactory)
        {
            // The terminal's location is its Register.cfg's: its requests carry it, and its state
            // applies only that location's events.
            var state = new ClientInterface { LocationId = ConfigurationsProvider<RegisterClientSettings>.Instance.Load()?.LocationId ?? Guid.Empty };
            var client = new RegisterClient(ClientId.Register, "Register", applicationUtility, new ConnectivityViewModel(), loggerFactory, state);
            var stateProcessor = new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(stateProcessor, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The skims that processor applies, which the till checkout reads (182), handed on to the data feeds as the data lake's (163).
            var excessCashAudit = new CashDrawerExcessCashAuditService(state, stateProcessor);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ICashDrawerExcessCashAuditService>(excessCashAudit, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Pos.Register.DataLake.ISkimExcessCashAuditProvider>(new Pos.Register.DataLake.SkimExcessCashAuditProvider(excessCashAudit),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return client;
        }

        /// <summary>
        /// The register's parts of the in-store frontend service (179), registered where the
        /// register's services and its connection resolve them: the terminal's settings
        /// (Register.cfg), its access key and authorization token (kept in a file beside the
        /// program), the frontend service factory, and the feature flags (kept in the register's
        /// key-value store), as IInStoreFeatureFlagsService and IFeatureFlagValueService, and the
        /// heartbeat that the register's connection and screens read. Runs before
        /// the client is initialized, so that its first session hands them the flags and the token.
        /// </summary>
        internal static InStoreFeatureFlagsService RegisterInStoreFrontendServices(IServiceProvider services, IClientInterface clientInterface)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var locator = Syrator.Services.ServiceProvider.Instance;
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            var settingsProvider = new RegisterClientSettingsProvider(Syrator.Foundation.Settings.GetFileName(directory, "Register"), loggerFactory.CreateLogger<RegisterClientSettingsProvider>());
            var settings = settingsProvider.GetSettings();
            var accessKeyStorage = new AccessKeyLocalStorage(settings.LocationId, settings.TerminalNumber, loggerFactory.CreateLogger<AccessKeyLocalStorage>());
            IInStoreFrontendServiceOptionsProvider optionsProvider = null;
            var tokenProvider = new AuthorizationTokenProvider(
                new AuthorizationTokenRepository(System.IO.Path.Combine(directory, "AuthorizationToken.dat")),
                () => new InStoreFrontendServiceAuthenticatorFactory(accessKeyStorage, optionsProvider,
                    new HmacRequestSigner(AccessKeyLocalStorage.ClientId(settings.LocationId, settings.TerminalNumber), loggerFactory.CreateLogger<HmacRequestSigner>()),
                    loggerFactory.CreateLogger<InStoreFrontendServiceAuthenticatorFactory>()),
                clientInterface, new SystemClock(), loggerFactory.CreateLogger<AuthorizationTokenProvider>());
            optionsProvider = new InStoreFrontendServiceOptionsProvider(tokenProvider, settingsProvider, clientInterface);
            var isfsFactory = new InStoreFrontendServiceFactory(optionsProvider, tokenProvider, loggerFactory, isAuthorizationEnabled: true);
            var transitionService = new InStoreFrontendServiceTransitionService(accessKeyStorage, isfsFactory, settingsProvider, loggerFactory.CreateLogger<InStoreFrontendServiceTransitionService>());
            var repository = new FeatureFlagRepository(new KeyValueRepository<string, FeatureFlagModel, IRegisterKeyValueSchemaManager>(
                services.GetRequiredService<IRegisterKeyValueSchemaManager>(), loggerFactory.CreateLogger<IRepository<string, FeatureFlagModel>>()));
            var featureFlags = new InStoreFeatureFlagsService(repository, clientInterface, settings.LocationId, loggerFactory.CreateLogger<InStoreFeatureFlagsService>(),
                isfsFactory, transitionService, tokenProvider);

            locator.RegisterInstance<IPosClientSettingsProvider>(settingsProvider, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IAuthorizationTokenProvider>(tokenProvider, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance(optionsProvider, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IInStoreFrontendServiceFactory>(isfsFactory, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IInStoreFeatureFlagsService>(featureFlags, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(featureFlags, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The terminal's heartbeat to the frontend service, started at the interval Register.cfg
            // keeps, which the interval manager sets at each flag update (Register.UseOriginalISFSHeartbeatInterval).
            var heartbeat = new HeartbeatService(isfsFactory, new SystemClock(), loggerFactory.CreateLogger<HeartbeatService>());
            locator.RegisterInstance<IHeartbeatIntervalManager>(new HeartbeatIntervalManager(heartbeat, featureFlags, settingsProvider), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IHeartbeatService>(heartbeat, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            heartbeat.SetHeartbeatInterval(settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds);
            return featureFlags;
        }

        /// <summary>
        /// Runs the monitor (049) that sends the recorded critical errors to the frontend service
        /// while the heartbeat that RegisterInStoreFrontendServices started reads the service
        /// healthy (179's IsfsConnectivityStatusMonitor, checking at the heartbeat's interval). With
        /// heartbeats off the service always reads healthy: the monitor just runs.
        /// </summary>
        internal static IIsfsConnectivityStatusMonitor StartCriticalErrorReporting(IServiceProvider services)
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            var heartbeat = locator.ResolveInstance<IHeartbeatService>(true);
            var errorReporting = services.GetRequiredService<Syrator.InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingMonitor>();
            var interval = (int)heartbeat.HeartbeatInterval.TotalMilliseconds;
            if (interval <= 0)
            {
                errorReporting.Start();
                return null;
            }

            var monitor = new IsfsConnectivityStatusMonitor(errorReporting, heartbeat, interval,
                services.GetRequiredService<ILoggerFactory>().CreateLogger<IsfsConnectivityStatusMonitor>());
            locator.RegisterInstance<IIsfsConnectivityStatusMonitor>(monitor, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            monitor.Start();
            return monitor;
        }

        /// <summary>
        /// The register's ordering services (182's OrderingServiceProviderRegistrar over the
        /// initialized client: its connection as the event processor, its payment helper, the
        /// registered state processor, 179's UpgradeService; 179's WindowsApplicationService as the
        /// application service it resolves), the employee verification that
        /// 182's verification dialog resolves, and the end-of-day prerequisites the register's
        /// scheduled end of day reads (over the registrar's connection manager) and the labor
        /// schedules that the clock in and out read.
        /// </summary>
        internal static void RegisterOrderingServices(IServiceProvider services, RegisterClient client, IApplicationUtility applicationUtility)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var locator = Syrator.Services.ServiceProvider.Instance;
            var state = PosWindowsClient.ClientInterface;
            RegisterInStoreTopologyService(services, client);
            // The application service the registrar's subscription manager resolves (179).
            locator.RegisterInstance<IApplicationService>(new WindowsApplicationService(applicationUtility, client, state, loggerFactory.CreateLogger<WindowsApplicationService>()),
                Syrator.Services.AlreadyRegisteredBehaviors.IgnoreIfExists);
            new OrderingServiceProviderRegistrar(client, state, applicationUtility, client.PrimaryConnection, client.ConnectivityViewModel,
                client.PaymentHelper, locator.ResolveInstance<StateProcessor>(), loggerFactory, new WindowsServiceConfigurationRepository(),
                UpgradeService.Instance).RegisterServices();

            var outbox = new IsfsOutboxRepository(new KeyValueRepository<string, IsfsOutboxModel, IRegisterKeyValueSchemaManager>(
                services.GetRequiredService<IRegisterKeyValueSchemaManager>(), loggerFactory.CreateLogger<IRepository<string, IsfsOutboxModel>>()), state);
            locator.RegisterInstance<IEmployeeVerification>(new EmployeeVerificationModel(loggerFactory.CreateLogger<IEmployeeVerification>(), state, client, outbox,
                locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>()), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IDeviceManagerService>(new DeviceManagerService(), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IEmployeeVerificationDialogService>(new EmployeeVerificationDialogService(), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The location's settings the verification dialog reads (a button's reverification): the terminal's state.
            locator.RegisterInstance<Pos.Settings.ILocationSettings>(state, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            locator.RegisterInstance<IEndOfDayPrerequisitesMonitor>(new EndOfDayPrerequisitesMonitor(client, locator.ResolveInstance<IConnectionManager>(true)),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            RegisterLaborService(services);
            // The outbox the fingerprint enrolment window resolves, and its sender.
            locator.RegisterInstance<IIsfsOutboxRepository>(outbox, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            StartIsfsOutbox(services, outbox, state);
            RegisterShiftService(services);
        }

        /// <summary>
        /// Sends the register's ISFS outbox (186's IsfsOutboxService) to the in-store frontend
        /// service of the factory the start registered, now and each minute; registered as
        /// IIsfsOutboxService.
        /// </summary>
        internal static IIsfsOutboxService StartIsfsOutbox(IServiceProvider services, IIsfsOutboxRepository outbox, IState state)
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            var sender = new IsfsOutboxService(outbox, () => locator.ResolveInstance<IInStoreFrontendServiceFactory>(false)?.CreateService(), state,
                TimeSpan.FromMinutes(1), services.GetRequiredService<ILoggerFactory>().CreateLogger<IsfsOutboxService>());
            locator.RegisterInstance<IIsfsOutboxService>(sender, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            sender.Enable(false);
            return sender;
        }

        /// <summary>
        /// Connects the register through 186's RegisterConnectionsInitializationManager, over the
        /// connections the registrar's connection manager holds, once the services the connection
        /// resolves are registered: a communication failure (the service host down) is logged and
        /// raises ConnectionAttemptToPrimaryFailed, and the connection keeps reconnecting; its
        /// Connected raises RegisterConnectionsInitializationCompleted.
        /// </summary>
        internal static RegisterConnectionsInitializationManager Connect(IPosWindowsClient client, ILoggerFactory loggerFactory, Action<RegisterConnectionsInitializationManager> subscribe = null)
        {
            var connections = new RegisterConnectionsInitializationManager(Syrator.Services.ServiceProvider.Instance.ResolveInstance<IConnectionManager>(true),
                client, UpgradeService.Instance, loggerFactory.CreateLogger<RegisterConnectionsInitializationManager>());
            subscribe?.Invoke(connections);
            connections.Connect();
            return connections;
        }

        /// <summary>
        /// A register whose Register.cfg has a Hosting section hosts the in-store POS service that
        /// the terminals, itself included, connect to: the location's settings (those kept in
        /// PosRegister.db, or the in-store frontend service's when newer), the store's state for
        /// them (the journaled state service's, its day's journal replayed), whose host applies the
        /// events the requests report (numbered as this register's terminal's), and its PosServiceSurrogate, handed to 019's host as that section's
        /// surrogate; the host allows connections and the register is the master, whose own state
        /// reports its events to the store's (DataSetHost). With no settings (none kept and the
        /// frontend service unreachable) it logs why and hosts nothing: the register goes on as a
        /// terminal whose host is down. Null when it hosts nothing.
        /// </summary>
        internal static PosServiceSurrogate StartHosting(IServiceProvider services, RegisterClient client)
        {
            var hosting = client.Settings.Hosting;
            if (hosting == null)
            {
                return null;
            }

            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var frontendServiceSettings = new LocationSettingsRemoteRepository(
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>()?.CreateService(), client.Settings.LocationId,
                loggerFactory.CreateLogger<LocationSettingsRemoteRepository>());
            var locationSettingsService = CreateLocationSettingsService(services, frontendServiceSettings);

            // The upgrade address each session's reply carries: this register's frontend service (it
            // offers its terminals no upgrade of its own).
            var frontendService = client.Settings.InStoreFrontendServiceSettings?.Url;
            var settings = locationSettingsService.LoadWithChanges();
            if (settings == null || string.IsNullOrEmpty(frontendService))
            {
                loggerFactory.CreateLogger(typeof(RegisterStart)).LogError(settings == null
                    ? "The register does not host the POS service: it keeps no location settings and the in-store frontend service gave none."
                    : "The register does not host the POS service: Register.cfg gives no in-store frontend service address for its terminals' sessions.");
                return null;
            }

            locationSettingsService.SaveSettingsWithChanges();
            var store = new DataSet();
            store.Assign(settings);
            store.LocationId = settings.LocationId;
            var terminal = settings.Terminals.Values.FirstOrDefault(t => !t.IsDeleted && t.TerminalType == client.TerminalType && t.Number == client.TerminalNumber);
            var processor = new StateProcessor(store, store, new EventProcessorFactory(store, store, new OperationValidatorFactory(store, store)), () => loggerFactory);
            // Its shift history, labor schedules and journal are kept in PosRegister.db; the data
            // center's part is its frontend service's.
            var schema = services.GetRequiredService<IRegisterKeyValueSchemaManager>();
            var journal = CreateJournal(services, settings.LocationId);
            var host = new PosHostDataSet(terminal?.Id ?? 0, processor)
            {
                ShiftRepository = new ShiftRepository(schema, loggerFactory.CreateLogger<IRepository<Guid, Pos.State.Labor.Shift>>()),
                LaborScheduleRepository = new LaborScheduleRepository(new KeyValueRepository<DateTime, LaborScheduleModel, IRegisterKeyValueSchemaManager>(schema, loggerFactory.CreateLogger<IRepository<DateTime, LaborScheduleModel>>())),
                JournalRepository = journal,
                FrontendService = () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>()?.CreateService(),
            };
            store.Host = host;
            host.FingerprintService = new FingerprintService(new FingerprintRepository(schema, loggerFactory.CreateLogger<IRepository<int, Pos.Synchronization.Fingerprint.FingerprintData>>()), store, loggerFactory);
            // The store's state is the journaled state service's: the day's journal (its business
            // date) is replayed before the terminals may connect, and each event the host applies
            // is journaled and published to the in-store hub.
            var journaled = (JournaledStateService)new JournaledStateServiceFactory(journal, processor, loggerFactory).Create();
            journaled.Initialize();
            var publisher = services.GetRequiredService<IStateEventsPublisher>();
            host.EventApplied += evt =>
            {
                if (evt.IsJournaled)
                {
                    journaled.AddEvent(evt, Pos.State.Data.JournalEntryStatus.Processed);
                }

                publisher.Publish(evt);
            };
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IJournaledStateService>(journaled, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The location's feature flags, which the terminals refresh through this host and the changeset
            // package validation is handed: its frontend service's (119's GetFeatureFlags), for its group (119's GetGroupId,
            // asked at each request of the group id provider StartStateServices registered).
            var featureFlags = new FrontendServiceFeatureFlagServiceFactory(() => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>()?.CreateService());
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagServiceFactory>(featureFlags, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var surrogate = new PosServiceSurrogate(store, settings, frontendServiceSettings, loggerFactory,
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGroupIdProvider>()?.GetGroupId(),
                new Lazy<Syrator.FeatureFlags.Abstractions.IFeatureFlagServiceFactory>(() => featureFlags))
            {
                EnvironmentInfo = new Pos.InStoreClientService.Data.EnvironmentInfo { UpgradeUrl = new Uri(frontendService) },
                FutureDateOrders = new FutureDateOrderRepository(schema, loggerFactory.CreateLogger<IRepository<long, FutureDateOrderModel>>()),
                // The group's and the global settings its frontend service gives, kept in PosRegister.db.
                GroupSettingsRepository = new GroupSettingsRepository(new KeyValueRepository<string, Pos.InStoreClientService.Data.GroupSettings, IRegisterKeyValueSchemaManager>(
                    schema, loggerFactory.CreateLogger<IRepository<string, Pos.InStoreClientService.Data.GroupSettings>>())),
                GlobalSettingsRepository = new GlobalSettingsRepository(new KeyValueRepository<string, Pos.Global.Settings.GlobalSettings, IRegisterKeyValueSchemaManager>(
                    schema, loggerFactory.CreateLogger<IRepository<string, Pos.Global.Settings.GlobalSettings>>())),
            };
            hosting.Surrogates = new List<Syrator.Foundation.Services.Surrogate> { surrogate };
            // The in-store API's orders go through the POS service's request processor.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IRequestProcessorFactory>(surrogate, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            Host.Initialize(loggerFactory, hosting, new HostCallback(client.Settings));
            Host.AllowConnections(true);
            client.IsMaster = true;
            // The in-store API runs on the master only: its monitor, which StartClientServices found
            // not yet the master (it kept its arguments and did nothing), starts now that it is.
            services.GetRequiredService<IInStoreApiMonitoringService>().Initialize(Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>(), client);
            DataSetHost.Instance.HostedState = store;
            PosWindowsClient.ClientInterface.Host = DataSetHost.Instance;
            StartMessaging(services, client, store, surrogate.EnvironmentInfo);
            return surrogate;
        }

        /// <summary>
        /// The register's own subscription manager (186's RegisterInternalEventSubscriptionManager,
        /// master when it hosts), subscribed beside the registrar's (179) before the register
        /// connects: the journaled state service's synchronization and initialization (the hosting
        /// register's store; a register that hosts nothing has one over its own state, which its
        /// host synchronization, master only, never runs), the store's and the terminals' updates
        /// to the in-store hub's publisher (registered where the scheduled items flush it, its hub
        /// client where the application's shutdown leaves the hub), and the
        /// register connections' initialization (server synchronization, has-connected, the
        /// maintenance service's upgrade, by feature flag the backup primary).
        /// </summary>
        internal static IRegisterSubscriptionManager SubscribeRegister(IServiceProvider services, RegisterClient client, IRegisterConnectionsInitializationManager connections)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var locator = Syrator.Services.ServiceProvider.Instance;
            var connectionManager = locator.ResolveInstance<IConnectionManager>(true);
            var publisher = services.GetRequiredService<IStateEventsPublisher>();
            locator.RegisterInstance(publisher, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // Its hub client, which the application's shutdown (179's ShutdownApplication) disconnects from the hub.
            locator.RegisterInstance(services.GetRequiredService<IInStoreHubClientInterface>(), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var journaled = locator.ResolveInstance<IJournaledStateService>(false)
                ?? new JournaledStateServiceFactory(CreateJournal(services, client.LocationId), locator.ResolveInstance<StateProcessor>(true), loggerFactory).Create();
            var hostSynchronization = new ClientSynchronizationManager(new[] { (IClientSynchronizationTask)journaled }, connectionManager, ConnectionPreference.RegisterConnection, client,
                new RetryingScheduledTaskManager(60000), loggerFactory, () => true, shouldOnlySyncWhenMaster: true);
            var manager = new RegisterInternalEventSubscriptionManager(locator.ResolveInstance<ITerminalStatusService>(true) as ITerminalInformationService, PosWindowsClient.ClientInterface,
                hostSynchronization, (IClientSynchronizationManager)locator.ResolveInstance<IServerClientSynchronizationManager>(true), publisher, journaled,
                locator.ResolveInstance<IServiceManager>(true), (Pos.Register.Interfaces.ViewModels.IConnectivityViewModel)client.ConnectivityViewModel, connections, connectionManager,
                locator.ResolveInstance<IInStoreTopologyService>(true), locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(true), client.IsMaster,
                loggerFactory.CreateLogger<RegisterInternalEventSubscriptionManager>(),
                new InStoreClientConfigurationProvider(() => locator.ResolveInstance<IInStoreFrontendServiceFactory>(false), loggerFactory.CreateLogger<InStoreClientConfigurationProvider>()),
                new PrimaryConnectionTypeSwitchingService(client, loggerFactory.CreateLogger<PrimaryConnectionTypeSwitchingService>()),
                services.GetRequiredService<Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.IStateSynchronizationClient>());
            manager.Subscribe();
            locator.RegisterInstance<IRegisterSubscriptionManager>(manager, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return manager;
        }

        /// <summary>
        /// The store's journal of the location in PosRegister.db (162).
        /// </summary>
        private static JournalRepository CreateJournal(IServiceProvider services, Guid locationId)
        {
            return new JournalRepository(services.GetRequiredService<IRegisterKeyValueSchemaManager>(), locationId,
                services.GetRequiredService<ILoggerFactory>().CreateLogger<IRepository<int, string>>());
        }

        /// <summary>
        /// Starts the register's services that follow the client's state events and the in-store
        /// feature flags: alerting (160), the data feeds (161, 164; handed a frontend service once the
        /// state is loaded and again at each token loaded after) and the in-store API monitoring
        /// (167). Runs with the register's client, before the main view (which reads the client as
        /// it loads).
        /// </summary>
        internal static void StartClientServices(IServiceProvider services, IPosWindowsClient client)
        {
            var featureFlags = (InStoreFeatureFlagsService)Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>();
            RegisterPermissionOverrideTracker(services);
            StartAlerting(services, client, featureFlags);
            services.GetRequiredService<IOrderDataFeedClient>().Initialize(client, featureFlags);
            // The data feed (161) names the terminal, whose id comes with its session: it starts once the state is loaded.
            var connectionEvents = services.GetRequiredService<IConnectionEventService>();
            EventHandler stateInitialized = null;
            stateInitialized = (sender, args) =>
            {
                connectionEvents.StateInitialized -= stateInitialized;
                // The feeds' settings and credentials come from a service of the factory that
                // RegisterInStoreFrontendServices registered, with the flags of the session begun.
                // A service keeps the token of its making: they get a new one at each token loaded.
                var factory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>(false);
                EventHandler initialize = (s, e) =>
                {
                    var frontendService = factory?.CreateService();
                    foreach (var initializer in services.GetServices<IIsfsDependentServicesInitializer>())
                    {
                        initializer.Initialize(frontendService);
                    }
                };
                initialize(null, EventArgs.Empty);
                ((AuthorizationTokenProvider)Syrator.Services.ServiceProvider.Instance.ResolveInstance<IAuthorizationTokenProvider>(true)).AuthorizationTokenLoaded += initialize;

                services.GetRequiredService<IRegisterDataFeedController>().Initialize();
            };
            connectionEvents.StateInitialized += stateInitialized;
            services.GetRequiredService<IInStoreApiMonitoringService>().Initialize(featureFlags, client);
        }

        /// <summary>
        /// The state synchronization (169): the group id provider (119) its client asks, registered; the
        /// flag handler over the in-store flags and the register's client; the state services manager,
        /// whose readiness flags are set once the state is loaded and the authorization token is there,
        /// each time followed by InitializeStateServices with the terminal's client interface and the
        /// frontend service factory (it starts them on the master with the state flags on). Runs once
        /// the registrar has registered the terminal's event processor.
        /// </summary>
        internal static Pos.Register.StateSynchronization.Services.Interfaces.IStateServicesManager StartStateServices(IServiceProvider services, IPosWindowsClient client)
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            var factory = locator.ResolveInstance<IInStoreFrontendServiceFactory>(true);
            locator.RegisterInstance<IGroupIdProvider>(new GroupIdProvider(() => factory.CreateService(), PosWindowsClient.ClientInterface.LocationId,
                services.GetRequiredService<ILoggerFactory>()), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            services.GetRequiredService<Pos.Register.StateSynchronization.Services.Interfaces.IStateFeatureFlagHandler>()
                .Initialize(locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(true), client);
            var manager = services.GetRequiredService<Pos.Register.StateSynchronization.Services.Interfaces.IStateServicesManager>();
            var tokens = (AuthorizationTokenProvider)locator.ResolveInstance<IAuthorizationTokenProvider>(true);
            manager.HasAuthorizationTokenLoaded = tokens.GetToken() != null;
            EventHandler tokenLoaded = null;
            tokenLoaded = (sender, args) =>
            {
                tokens.AuthorizationTokenLoaded -= tokenLoaded;
                manager.HasAuthorizationTokenLoaded = true;
                manager.InitializeStateServices(PosWindowsClient.ClientInterface, factory);
            };
            if (!manager.HasAuthorizationTokenLoaded)
            {
                tokens.AuthorizationTokenLoaded += tokenLoaded;
            }

            var connectionEvents = services.GetRequiredService<IConnectionEventService>();
            EventHandler stateInitialized = null;
            stateInitialized = (sender, args) =>
            {
                connectionEvents.StateInitialized -= stateInitialized;
                manager.HasStateInitialized = true;
                manager.InitializeStateServices(PosWindowsClient.ClientInterface, factory);
            };
            connectionEvents.StateInitialized += stateInitialized;
            return manager;
        }

        /// <summary>
        /// Sets up the terminal's cash drawers: those driven through a printer get that printer
        /// (opened; one left out when it cannot be opened), through which DrawerManager opens them
        /// and watches the compulsory ones.
        /// </summary>
        internal static void InitializeCashDrawers(ILoggerFactory loggerFactory)
        {
            var state = PosWindowsClient.ClientInterface;
            var printers = new Dictionary<int, IClientPrinter>();
            foreach (var drawer in state.CashDrawers.Values.Where(i => !i.IsDeleted && i.TerminalId == state.CurrentTerminalId && i.Type == DrawerType.PrinterInterface))
            {
                if (!printers.ContainsKey(drawer.PrinterId) && state.Printers.TryGetValue(drawer.PrinterId, out var printer))
                {
                    try
                    {
                        var clientPrinter = PrintHelper.GetClientPrinter(printer, loggerFactory, out var settings);
                        clientPrinter.Initialize(settings);
                        clientPrinter.Open();
                        printers.Add(drawer.PrinterId, clientPrinter);
                    }
                    catch (PrinterException)
                    {
                    }
                }
            }

            DrawerManager.Initialize(printers);
        }

        /// <summary>
        /// The register's in-store topology (179's InStoreTopologyService over the terminals, the
        /// register mode, self-sufficiency and the has-connected date kept in PosRegister.db), with
        /// the connection manager over the client's connection that it synchronizes through,
        /// registered before the registrar, whose role assignment and terminal status service take them.
        /// </summary>
        internal static IInStoreTopologyService RegisterInStoreTopologyService(IServiceProvider services, RegisterClient client)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var schema = services.GetRequiredService<IRegisterKeyValueSchemaManager>();
            var locator = Syrator.Services.ServiceProvider.Instance;
            var details = new ConnectionDetails(client.PrimaryConnection);
            locator.RegisterInstance<IConnectionManager>(new ConnectionManager(details, details, client), Syrator.Services.AlreadyRegisteredBehaviors.IgnoreIfExists);
            var repository = new InStoreTopologyRepository(
                new KeyValueRepository<int, Pos.InStoreTopology.Terminal, IRegisterKeyValueSchemaManager>(schema, loggerFactory.CreateLogger<IRepository<int, Pos.InStoreTopology.Terminal>>()),
                new KeyValueRepository<string, RegisterConfiguration<string>, IRegisterKeyValueSchemaManager>(schema, loggerFactory.CreateLogger<IRepository<string, RegisterConfiguration<string>>>()),
                PosWindowsClient.ClientInterface);
            var service = new InStoreTopologyService(PosWindowsClient.ClientInterface, locator.ResolveInstance<IConnectionManager>(),
                locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(true), repository, client,
                Pos.InStoreClientService.Hosting.Sessioning.SessionManager.Instance, loggerFactory.CreateLogger<InStoreTopologyService>());
            locator.RegisterInstance<IInStoreTopologyService>(service, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The register's own settings (PosRegister.db), whose self-sufficient flag the registrar's role assignment sets.
            locator.RegisterInstance<IClientSettingsService>(new ClientSettingsService(new KeyValueRepository<Guid, ClientSettingsModel, IRegisterKeyValueSchemaManager>(
                schema, loggerFactory.CreateLogger<IRepository<Guid, ClientSettingsModel>>()), PosWindowsClient.ClientInterface.LocationId), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return service;
        }

        /// <summary>
        /// The hosting register's location settings (186's LocationSettingsService): those kept in
        /// PosRegister.db, replaced by the in-store frontend service's (from the factory the start
        /// registers) when it has newer ones; registered where 186's message handlers resolve them.
        /// </summary>
        internal static ILocationSettingsService CreateLocationSettingsService(IServiceProvider services, ILocationSettingsRemoteRepository remoteRepository)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var service = new LocationSettingsService(
                new LocationSettingsRepository(new KeyValueRepository<string, LocationSettingsModel, IRegisterKeyValueSchemaManager>(
                    services.GetRequiredService<IRegisterKeyValueSchemaManager>(), loggerFactory.CreateLogger<IRepository<string, LocationSettingsModel>>())),
                remoteRepository, loggerFactory.CreateLogger<LocationSettingsService>());
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILocationSettingsService>(service, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return service;
        }

        /// <summary>
        /// The hosting register's consumer of the store's inbound messages: the messaging
        /// configuration from the in-store frontend service (119), kept in PosRegister.db (the kept
        /// one stands while the service cannot be reached), its queues handed to the terminals in
        /// each session's environment, and the consumer of its to-store queue, started and
        /// registered, whose handlers work on the store's state. Null with no to-store queue.
        /// </summary>
        internal static Pos.Register.Messaging.RegisterMessageQueueMonitor StartMessaging(IServiceProvider services, RegisterClient client, DataSet store,
            Pos.InStoreClientService.Data.EnvironmentInfo environment)
        {
            var loggerFactory = services.GetRequiredService<ILoggerFactory>();
            var logger = loggerFactory.CreateLogger(typeof(RegisterStart));
            var locator = Syrator.Services.ServiceProvider.Instance;
            var schema = services.GetRequiredService<IRegisterKeyValueSchemaManager>();
            var configurations = new KeyValueRepository<string, RegisterConfiguration<string>, IRegisterKeyValueSchemaManager>(schema,
                loggerFactory.CreateLogger<IRepository<string, RegisterConfiguration<string>>>());
            var repository = new MessagingConfigurationRepository(configurations);
            // The location's feature flags (119's GetFeatureFlags), in each session's environment:
            // the terminals, this register included, keep them as their sessions begin.
            try
            {
                environment.FeatureFlags = locator.ResolveInstance<IInStoreFrontendServiceFactory>(true).CreateService()
                    .GetFeatureFlags(new Pos.InStoreClientService.Message.GetFeatureFlagsRequest(store.LocationId)).FeatureFlags;
            }
            catch (Exception e)
            {
                logger.LogError(e, "The feature flags could not be read from the in-store frontend service: the sessions carry none.");
            }

            try
            {
                var reply = locator.ResolveInstance<IInStoreFrontendServiceFactory>(true).CreateService()
                    .GetMessagingConfiguration(new Pos.InStoreClientService.Message.GetMessagingConfigurationRequest());
                repository.UpdateMessagingConfiguration(new Syrator.InStoreFrontendService.Contracts.Configuration.MessagingConfiguration
                {
                    FromStoreQueueConnectionString = reply.FromStoreQueueConnectionString,
                    ToStoreQueueConnectionString = reply.ToStoreQueueConnectionString,
                });
            }
            catch (Exception e)
            {
                logger.LogError(e, "The messaging configuration could not be read from the in-store frontend service: the one kept stands.");
            }

            locator.RegisterInstance<IMessagingConfigurationRepository>(repository, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var configuration = repository.GetMessagingConfiguration();
            environment.FromStoreQueueConnectionString = configuration?.FromStoreQueueConnectionString;
            environment.ToStoreQueueConnectionString = configuration?.ToStoreQueueConnectionString;
            if (string.IsNullOrEmpty(configuration?.ToStoreQueueConnectionString))
            {
                logger.LogError("The register consumes no store messages: it has no messaging configuration with a to-store queue.");
                return null;
            }

            var outbox = new IsfsOutboxRepository(new KeyValueRepository<string, IsfsOutboxModel, IRegisterKeyValueSchemaManager>(schema,
                loggerFactory.CreateLogger<IRepository<string, IsfsOutboxModel>>()), store);
            var factory = new Pos.Register.Messaging.Handlers.EventHandlerFactory(loggerFactory, locator.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(true),
                outbox, new Pos.Register.Service.EmployeeSnapshot.EmployeeSnapshotDateProvider(configurations), client, client,
                context => new Pos.Register.Messaging.Handlers.PackageValidateRequestHandler(context, new Pos.Register.ChangesetPackages.ChangesetPackageFactory(),
                    new Pos.Register.ChangesetPackages.ChangesetPackageHandlerApi(), locator.ResolveInstance<ILocationSettingsService>(true), client, loggerFactory));
            var monitor = new Pos.Register.Messaging.RegisterMessageQueueMonitor(loggerFactory, factory, (receipt, replyQueue) =>
                new Pos.Register.Messaging.Handlers.MessageHandlerContext(receipt, replyQueue, store, store, PosWindowsClient.ClientInterface, PosWindowsClient.ClientInterface, locator, logger))
            {
                MessageQueueConfiguration = Syrator.Messaging.Sqs.Client.MessageQueueConfiguration.FromString(configuration.ToStoreQueueConnectionString),
            };
            _ = monitor.Start();
            locator.RegisterInstance(monitor, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return monitor;
        }

        /// <summary>
        /// The terminal's reaction to a published changeset (179's AnalyzeChangesetPublishedEventTask
        /// over its state): a restart, unless the changeset only adds or edits employees; the
        /// current employee logged out where their own record was edited. Published settings (a
        /// promotion) are loaded by a restart.
        /// </summary>
        internal static void SubscribeChangesetAnalysis(PosWindowsClient client)
        {
            client.SettingsChanged += (sender, e) => client.Restart("The location's settings were published: the terminal restarts to load them.");
            client.ChangesetPublished += (changeset, notFromDataServer) =>
            {
                var state = PosWindowsClient.ClientInterface;
                var task = new AnalyzeChangesetPublishedEventTask(changeset, state);
                task.Execute();
                if (task.ShouldRestartApplication)
                {
                    client.Restart("A published changeset needs the terminal restarted.");
                }
                else if (task.ShouldLogoutCurrentEmployee)
                {
                    state.LogoutUser(state.CurrentEmployeeId);
                }
            };
        }

        /// <summary>
        /// The register's shifts (186's ShiftService): the shift history in PosRegister.db (the
        /// hosting register keeps each closed day's there) with the open day's of the register's
        /// state, registered where its reports (on the hosting register) and shift alerts resolve them.
        /// </summary>
        internal static Pos.Register.Interfaces.LaborService.IShiftService RegisterShiftService(IServiceProvider services)
        {
            var shifts = new ShiftService(new ShiftRepository(services.GetRequiredService<IRegisterKeyValueSchemaManager>(),
                services.GetRequiredService<ILoggerFactory>().CreateLogger<IRepository<Guid, Pos.State.Labor.Shift>>()), PosWindowsClient.ClientInterface);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Pos.Register.Interfaces.LaborService.IShiftService>(shifts, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return shifts;
        }

        /// <summary>
        /// The labor schedules the clock in and out and the shift alerts read (186's LaborService),
        /// kept in PosRegister.db: the business date's is taken from the service host each time the
        /// register's state is loaded (the start, a reconnect, a new business date); a failed fetch
        /// is logged and leaves the state load and the kept schedule as they are.
        /// </summary>
        internal static void RegisterLaborService(IServiceProvider services)
        {
            var labor = new LaborService(new LaborScheduleRepository(new KeyValueRepository<DateTime, LaborScheduleModel, IRegisterKeyValueSchemaManager>(
                services.GetRequiredService<IRegisterKeyValueSchemaManager>(), services.GetRequiredService<ILoggerFactory>().CreateLogger<IRepository<DateTime, LaborScheduleModel>>())),
                PosWindowsClient.ClientInterface);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Pos.Register.Interfaces.ILaborService>(labor, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var logger = services.GetRequiredService<ILoggerFactory>().CreateLogger<LaborService>();
            services.GetRequiredService<IConnectionEventService>().Synchronized += (sender, args) =>
            {
                try
                {
                    labor.SynchronizeLaborSchedule();
                }
                catch (Exception e)
                {
                    logger.LogWarning(e, "The labor schedule of {BusinessDate:d} could not be read from the service host; the kept one is used.", PosWindowsClient.ClientInterface.BusinessDate);
                }
            };
        }

        /// <summary>
        /// Alerting (160): the location's alert rules from the in-store frontend service of the
        /// factory the start registered, then the alert service, which listens to the client's
        /// events and starts the overtime and shift monitors while the flag is on and a rule is active.
        /// </summary>
        internal static void StartAlerting(IServiceProvider services, IPosWindowsClient client, InStoreFeatureFlagsService featureFlags)
        {
            services.GetRequiredService<IAlertConfigurationService>().Initialize(Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>(false)?.CreateService());
            services.GetRequiredService<IAlertService>().Initialize(client, featureFlags);
        }

        /// <summary>
        /// The logger factory the register's parts resolve as ITerminalLoggerFactory.
        /// </summary>
        private sealed class TerminalLoggerFactory : ITerminalLoggerFactory
        {
            private readonly ILoggerFactory _loggerFactory;

            public TerminalLoggerFactory(ILoggerFactory loggerFactory)
            {
                _loggerFactory = loggerFactory;
            }

            public void AddProvider(ILoggerProvider provider) => _loggerFactory.AddProvider(provider);

            public ILogger CreateLogger(string categoryName) => _loggerFactory.CreateLogger(categoryName);

            public void Dispose()
            {
            }
        }
    }
}
