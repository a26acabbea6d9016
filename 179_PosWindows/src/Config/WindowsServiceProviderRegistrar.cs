/*
 * Registers a POS window's services into the process-wide ServiceProvider singleton, and
 * subclasses add their own through RegisterApplicationDependencies. RegisterServices fixes the
 * order: core objects first, then the subclass hook, then the connection, synchronization and
 * terminal status graph with its event subscription manager, and last the token and patch
 * discovery services. Later steps resolve what earlier ones registered, such as the status
 * publisher, BmsClient and UpgradeBmsTask, so reordering the steps changes which objects get wired
 * together. Most registrations use IgnoreIfExists, so an entry that other code registered earlier
 * is kept over the one built here. The registrar keeps the InStoreStatusService and
 * TerminalStatusMonitor it creates, passes them again in RegisterServicesOnMasterPromotion, and
 * disposes them in Dispose.
 */
using System;
using System.Net.Http;
using System.ServiceProcess;
using Syrator.AuthorizationService.Client;
using Syrator.Extensions.Logging.Legacy;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.Windows.Connectivity;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Service;
using Pos.Windows.Service.Patch;
using Pos.Windows.Service.Upgrade;
using Pos.Windows.Tasks;
using Pos.Windows.Utilities;
using PosWindowsClient = Pos.Windows.PosWindowsClient;

namespace Pos.Windows.Config
{
    using ServiceProvider = Syrator.Services.ServiceProvider;

    /// <summary>
    /// The register's purpose is to register application services for
    /// both a POS or pos errorreporting window, removing duplicate code from each.
    /// </summary>
    public abstract class WindowsServiceProviderRegistrar : IServiceProviderRegistrar
    {
        private readonly PosWindowsClient _client;
        private readonly ClientInterface _clientInterface;
        private readonly IWindowsServiceConfigurationRepository _configurationRepository;
        /// <summary>
        /// Set inside the synchronization branch of RegisterApplicationServices, or resolved from
        /// the provider afterwards when that branch is skipped, so it is non-null by the time
        /// InStoreStatusService is built.
        /// </summary>
        private IConnectionManager _connectionManager;
        private readonly IBaseConnectivityModel _connectivityViewModel;
        /// <summary>
        /// Assigned by RegisterTerminalStatusMonitor, passed to every
        /// WindowsInternalEventSubscriptionManager built here, and disposed in Dispose(bool).
        /// </summary>
        private ITerminalStatusMonitor _interprocessTerminalMonitor;
        /// <summary>
        /// Set only after Dispose(true) returns, so a second call to Dispose returns straight away.
        /// </summary>
        private bool _isDisposed;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IBoundEventProcessor _primaryEventProcessor;
        /// <summary>
        /// Registered as a core dependency and passed to both subscription managers.
        /// </summary>
        protected Pos.State.Processing.StateProcessor _stateProcessor;
        /// <summary>
        /// Rebuilt on each RegisterApplicationServices call and owned here, unlike the other
        /// services, which live only in the provider.
        /// </summary>
        private IInStoreStatusService _statusService;
        private readonly Pos.Windows.Interfaces.IApplicationUtility _applicationUtility;

        /// <summary>
        /// These protected accessors expose constructor arguments to subclasses for their
        /// RegisterApplicationDependencies work.
        /// </summary>
        protected PosWindowsClient Client => _client;

        protected ClientInterface ClientInterface => _clientInterface;

        protected IWindowsServiceConfigurationRepository ConfigurationRepository => _configurationRepository;

        protected IBaseConnectivityModel ConnectivityViewModel => _connectivityViewModel;

        protected Microsoft.Extensions.Logging.ILoggerFactory LoggerFactory => _loggerFactory;

        protected IBoundEventProcessor PrimaryEventProcessor => _primaryEventProcessor;

        protected IUpgradeService UpgradeService { get; }

        /// <summary>
        /// Only stores its arguments; nothing is registered until RegisterServices is called.
        /// </summary>
        protected WindowsServiceProviderRegistrar(
            PosWindowsClient client, 
            ClientInterface clientInterface, 
            IBoundEventProcessor primaryEventProcessor,
            IBaseConnectivityModel connectivityViewModel, 
            Pos.State.Processing.StateProcessor stateProcessor,
            ILoggerFactory loggerFactory,
            IWindowsServiceConfigurationRepository configurationRepository,
            IUpgradeService upgradeService,
            IApplicationUtility applicationUtility)
        {
            _client = client;
            _clientInterface = clientInterface;
            _primaryEventProcessor = primaryEventProcessor;
            _connectivityViewModel = connectivityViewModel;
            _stateProcessor = stateProcessor;
            _loggerFactory = loggerFactory;
            _configurationRepository = configurationRepository;
            UpgradeService = upgradeService;
            _applicationUtility = applicationUtility;
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            Dispose(true);
            GC.SuppressFinalize(this);

            _isDisposed = true;
        }

        /// <summary>
        /// Cleanup runs only when disposing is true, and each field is nulled after disposal, so a
        /// later call skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Only these two objects are disposed here; the other services this class builds stay
            // registered in the provider untouched.
            if (_statusService != null)
            {
                _statusService.Dispose();
                _statusService = null;
            }

            if (_interprocessTerminalMonitor != null)
            {
                _interprocessTerminalMonitor.Dispose();
                _interprocessTerminalMonitor = null;
            }
        }

        /// <summary>
        /// Services are built only when no synchronisation manager is registered yet, so a second call
        /// reuses the existing graph instead of creating a second one. A connection manager
        /// registered before (the start's, which its in-store topology service uses) is the one they take.
        /// </summary>
        protected virtual void RegisterApplicationServices()
        {
            // All registrations go into this shared singleton, so they outlive the registrar and
            // are visible to any other code using the provider.
            var serviceProvider = Syrator.Services.ServiceProvider.Instance;
            serviceProvider.RegisterInstance<ISessionManager>(SessionManager.Instance, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Registered by RegisterCoreDependencies, which is why RegisterServices runs that step
            // first.
            var publisher = serviceProvider.ResolveInstance<IClientSynchronizationTaskStatusPublisher>();
            // Whatever ITerminalStatusService the provider already holds; it is replaced only when
            // the synchronization graph is built below, and either value ends up in the
            // InStoreStatusService.
            var statusService = serviceProvider.ResolveInstance<ITerminalStatusService>(false);

            WindowsInternalEventSubscriptionManager subscriberManager;

            // The role assignment service is built at most once per provider, from the topology
            // and client settings services that must already be resolvable there.
            if (!serviceProvider.HasAlreadyBeenRegistered<ITerminalRoleAssignmentService>())
            {
                var roleAssignment = new TerminalRoleAssignmentService(_client, serviceProvider.GetService<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(),
                    serviceProvider.GetService<IInStoreTopologyService>(), serviceProvider.GetService<IClientSettingsService>(), _loggerFactory.CreateLogger<TerminalRoleAssignmentService>());
                serviceProvider.RegisterService<ITerminalRoleAssignmentService>(roleAssignment, AlreadyRegisteredBehaviors.IgnoreIfExists);
            }

            if (!serviceProvider.HasAlreadyBeenRegistered<IServerClientSynchronizationManager>())
            {
                // One ConnectionDetails built over the primary event processor fills two
                // constructor parameters of ConnectionManager.
                var details = new ConnectionDetails(_primaryEventProcessor);
                // A previously registered IConnectionManager is reused; a new ConnectionManager is
                // created only when the resolve yields null.
                _connectionManager = serviceProvider.ResolveInstance<IConnectionManager>() ?? new ConnectionManager(details, details, _client);
                serviceProvider.RegisterInstance(_connectionManager, AlreadyRegisteredBehaviors.IgnoreIfExists);

                var eventProcessor = new EventProcessor(_client, publisher, _loggerFactory.CreateLogger<EventProcessor>());
                serviceProvider.RegisterInstance<IEventProcessor>(eventProcessor, AlreadyRegisteredBehaviors.IgnoreIfExists);

                // The global and group settings services share the same connection manager, client
                // interface, publisher and upgrade service.
                var globalSettingsService = new GlobalSettingsService(_connectionManager, _clientInterface, publisher, _loggerFactory.CreateLogger<GlobalSettingsService>(), UpgradeService);
                var groupSettingsService = new GroupSettingsService(_connectionManager, _clientInterface, publisher, _loggerFactory.CreateLogger<GroupSettingsService>(), UpgradeService);

                var remoteEventTask = new RemoteEventSubscriptionManager(_connectionManager, _clientInterface, _client,
                    ConnectionPreference.ServerConnection);

                var simpleStateService = new SimpleStateService(_clientInterface, _connectionManager);
                serviceProvider.RegisterInstance<ISimpleStateService>(simpleStateService, AlreadyRegisteredBehaviors.IgnoreIfExists);

                // These four tasks are the whole work list of the server synchronization manager.
                var tasks = new IClientSynchronizationTask[] { globalSettingsService, groupSettingsService, remoteEventTask, simpleStateService };
                // This manager gets its own RetryingScheduledTaskManager; the service manager
                // below gets a separate one, and both take the configured RetryInterval.
                var manager = new ClientSynchronizationManager(tasks, _connectionManager, ConnectionPreference.ServerConnection,
                    _client, new RetryingScheduledTaskManager(_configurationRepository.RetryInterval),
                    _loggerFactory, () => true, shouldOnlySyncWhenMaster: false);
                serviceProvider.RegisterInstance<IServerClientSynchronizationManager>(manager, AlreadyRegisteredBehaviors.IgnoreIfExists);

                // Note: These service instances must persist even for POS towers.  This is because POS towers
                // have a promotion scenario where the tower may become the master.  Certain features, such as
                // print agent services and registry tracking, must then be activated.  Some of the promotion
                // actions are based on events raised from these services.  So, they must be kept alive here so
                // that they are still around at the time of promotion -- destroying these services causes
                // POS to promote/demote repeatedly.
                serviceProvider.RegisterInstances(new INeedInitializationAfterConnectionAttempted[]
                {
                    globalSettingsService,
                    groupSettingsService,
                    simpleStateService
                }, AlreadyRegisteredBehaviors.OverwriteIfExists);

                // The remote event task goes in the INeedInitialization set, not the
                // after-connection-attempt set; like that set, it uses OverwriteIfExists, unlike
                // most registrations here.
                serviceProvider.RegisterInstances((INeedInitialization[])new INeedInitialization[]
                {
                    remoteEventTask
                }, AlreadyRegisteredBehaviors.OverwriteIfExists);

                var featureFlagService = serviceProvider.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();

                // The local statusService is replaced with a new TerminalStatusService, and
                // _clientInterface fills two of its parameters.
                statusService = new TerminalStatusService(_connectionManager, featureFlagService, _clientInterface, _clientInterface, serviceProvider.GetService<IInStoreTopologyService>(),
                    SessionManager.Instance, _client, _loggerFactory.CreateLogger<TerminalStatusService>());
                // Registered as ITerminalStatusService, the variable's declared type, which is
                // what the subscription manager below resolves.
                serviceProvider.RegisterInstance(statusService, AlreadyRegisteredBehaviors.IgnoreIfExists);
                // The terminal's statuses reported to its host again every 150-449 s while connected
                // (the service manager starts and stops it with the connection).
                serviceProvider.RegisterInstance<TerminalStatusReportingService.ITerminalStatusReportingService>(new TerminalStatusReportingService.TerminalStatusReportingService(
                    _clientInterface, statusService, _connectionManager, _loggerFactory.CreateLogger<TerminalStatusReportingService.TerminalStatusReportingService>()), AlreadyRegisteredBehaviors.IgnoreIfExists);

                // BmsClient and UpgradeBmsTask come from RegisterCoreDependencies; the provider
                // itself and the client are passed as well.
                var serviceManager = new PosWindowsClientServiceManager(_connectionManager,
                    new RetryingScheduledTaskManager(_configurationRepository.RetryInterval), _loggerFactory,
                    Syrator.Services.ServiceProvider.Instance.ResolveInstance<BmsClient>(false),
                    Syrator.Services.ServiceProvider.Instance.ResolveInstance<UpgradeBmsTask>(false),
                    Syrator.Services.ServiceProvider.Instance, this.Client);
                serviceProvider.RegisterService<IServiceManager>(serviceManager, AlreadyRegisteredBehaviors.IgnoreIfExists);
            }

            // When the branch above is skipped, for example on a registrar created after another
            // one built the graph, the field is still null here and is taken from the provider.
            if (_connectionManager == null)
            {
                _connectionManager = serviceProvider.ResolveInstance<IConnectionManager>();
            }

            // Built on every call, even when the graph already exists; the field keeps this new
            // instance for Dispose and the subscription manager.
            _statusService = new InStoreStatusService(statusService, _connectionManager, _client);

            serviceProvider.RegisterInstance(_statusService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Must run before the subscription manager is built, because it assigns
            // _interprocessTerminalMonitor.
            RegisterTerminalStatusMonitor(serviceProvider);

            // Shared services are resolved from the provider rather than taken from locals, so it
            // gets whichever registrations are in the provider at this point.
            subscriberManager = new WindowsInternalEventSubscriptionManager(_stateProcessor, _client,
                serviceProvider.ResolveInstance<IApplicationService>(), serviceProvider.ResolveInstance<IServiceManager>(),
                serviceProvider.ResolveInstance<IConnectionManager>(), _connectivityViewModel, publisher,
                serviceProvider.ResolveInstance<IServerClientSynchronizationManager>(false) as IClientSynchronizationManager,
                serviceProvider.ResolveInstance<IEventProcessor>(), serviceProvider.ResolveInstance<ITerminalStatusService>(),
                serviceProvider.ResolveInstance<ISimpleStateService>(), ClientInterface,
                _statusService, _interprocessTerminalMonitor, _loggerFactory.CreateLogger<WindowsInternalEventSubscriptionManager>());
            // OverwriteIfExists means each call replaces the previous subscription manager.
            serviceProvider.RegisterInstance<IWindowSubscriptionManager>(subscriberManager, AlreadyRegisteredBehaviors.OverwriteIfExists);
        }

        /// <summary>
        /// Registers the client singleton as IPosWindowsClient and then resolves it back, so an
        /// earlier IPosWindowsClient registration is the one the monitor and message generator use.
        /// </summary>
        private void RegisterTerminalStatusMonitor(ISyratorServiceProvider syratorServiceProvider)
        {
            syratorServiceProvider.RegisterInstance<IPosWindowsClient>(
                PosWindowsClient.Instance, AlreadyRegisteredBehaviors.IgnoreIfExists);

            var client = syratorServiceProvider.ResolveInstance<IPosWindowsClient>();
            var featureFlagService = syratorServiceProvider.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();
            var syratorLegacyLoggingOptions = syratorServiceProvider.ResolveInstance<SyratorLegacyLoggingOptions>();
            var fileSystem = syratorServiceProvider.ResolveInstance<FileSystem.IFileSystem>();
            var settingsProvider = syratorServiceProvider.ResolveInstance<IPosClientSettingsProvider>();

            var assemblyWrapper = new AssemblyWrapper.AssemblyWrapper();
            // The status message generator draws on settings, feature flags, the file system,
            // assembly information and the legacy logging options.
            var messageGenerator = new TerminalStatusMessageGenerator(settingsProvider, client, featureFlagService, fileSystem, assemblyWrapper, syratorLegacyLoggingOptions);

            // This communicator is separate from the one the patch availability service creates in
            // RegisterUpdateProvider.
            var interprocessCommunicator = new InterprocessCommunicator(LoggerFactory.CreateLogger<InterprocessCommunicator>());

            var logger = _loggerFactory.CreateLogger<TerminalStatusMonitor>();
            var posClientSettingsProvider = syratorServiceProvider.ResolveInstance<IPosClientSettingsProvider>();
            _interprocessTerminalMonitor = new TerminalStatusMonitor(logger, client, interprocessCommunicator, posClientSettingsProvider, messageGenerator);

            // Registered without an explicit behavior, unlike the other calls in this method.
            syratorServiceProvider.RegisterInstance(_interprocessTerminalMonitor);
        }

        /// <summary>
        /// Runs between the core step and RegisterApplicationServices, so it can use core
        /// registrations. Types that RegisterApplicationServices resolves but the core step does
        /// not register, such as IApplicationService and IInStoreTopologyService, are read from
        /// whatever the provider holds by then.
        /// </summary>
        protected abstract void RegisterApplicationDependencies();

        private void RegisterCoreDependencies()
        {
            ServiceProvider.Instance.RegisterInstance(_client, AlreadyRegisteredBehaviors.IgnoreIfExists);
            // Registered here under its concrete type and again just below as IClientInterface.
            ServiceProvider.Instance.RegisterInstance(_clientInterface, AlreadyRegisteredBehaviors.IgnoreIfExists);
            // The ordering services (HouseAccountService, SecurityService) resolve it by its interface.
            ServiceProvider.Instance.RegisterInstance<IClientInterface>(_clientInterface, AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance(_stateProcessor, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The one status publisher that later RegisterApplicationServices and
            // RegisterServicesOnMasterPromotion resolve and share.
            var publisher = new ClientSynchronizationTaskStatusPublisher();
            ServiceProvider.Instance.RegisterInstance<IClientSynchronizationTaskStatusPublisher>(publisher, AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance(new HttpClient(), AlreadyRegisteredBehaviors.IgnoreIfExists);
            // Each factory delegate here is invoked once on the spot, so a single instance is
            // registered, not the factory.
            Func<DownloadFileTask> downloadFileTaskFactory = () => new DownloadFileTask(LoggerFactory);
            ServiceProvider.Instance.RegisterInstance(downloadFileTaskFactory(), AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance<FileSystem.IFileSystem>(new FileSystem.FileSystemWrapper(), AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance<FileSystem.IFileVersionInfo>(new FileSystem.FileVersionInfoWrapper(), AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance<Processes.IStartProcess>(new Processes.ProcessManager(LoggerFactory.CreateLogger<Processes.ProcessManager>()), AlreadyRegisteredBehaviors.IgnoreIfExists);
            ServiceProvider.Instance.RegisterInstance<AssemblyWrapper.IAssembly>(new AssemblyWrapper.AssemblyWrapper(), AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Resolves the file system wrappers registered just above, and ILoggerFactory from the
            // provider rather than the field, so one must already be registered there.
            Func<BmsClient> bmsClientFactory = () => new BmsClient(ServiceProvider.Instance.ResolveInstance<FileSystem.IFileSystem>(), ServiceProvider.Instance.ResolveInstance<FileSystem.IFileVersionInfo>(),
                ServiceProvider.Instance.ResolveInstance<ILoggerFactory>().CreateLogger<BmsClient>());
            ServiceProvider.Instance.RegisterInstance(bmsClientFactory(), AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Resolves BmsClient, DownloadFileTask, IStartProcess and HttpClient from earlier
            // lines of this method, so it has to stay after all of them.
            Func<UpgradeBmsTask> upgradeBmsTaskFactory = () => new UpgradeBmsTask(ServiceProvider.Instance.ResolveInstance<BmsClient>(), ServiceProvider.Instance.ResolveInstance<ILoggerFactory>().CreateLogger<UpgradeBmsTask>(),
                ServiceProvider.Instance.ResolveInstance<FileSystem.IFileSystem>(), ServiceProvider.Instance.ResolveInstance<FileSystem.IFileVersionInfo>(), ServiceProvider.Instance.ResolveInstance<DownloadFileTask>(),
                ServiceProvider.Instance.ResolveInstance<Processes.IStartProcess>(), ServiceProvider.Instance.ResolveInstance<HttpClient>());
            ServiceProvider.Instance.RegisterInstance(upgradeBmsTaskFactory(), AlreadyRegisteredBehaviors.IgnoreIfExists);

            ServiceProvider.Instance.RegisterInstance<IPosConsentBoxService>(
                new PosConsentBoxService(), AlreadyRegisteredBehaviors.IgnoreIfExists);
        }

        /// <summary>
        /// Core first because later steps resolve its objects, then the subclass hook, then the
        /// service graph, and last the update provider, which resolves ILoggerFactory and the
        /// frontend options provider.
        /// </summary>
        public void RegisterServices()
        {
            RegisterCoreDependencies();
            RegisterApplicationDependencies();
            RegisterApplicationServices();
            RegisterUpdateProvider();
        }

        /// <summary>
        /// Register the services needed when a master is promoted.  Upon registering this service,
        /// it will immediately request settings to be pushed to it.
        /// </summary>
        public void RegisterServicesOnMasterPromotion()
        {
            // These three come through GetService, while the rest below are resolved with
            // ResolveInstance.
            var applicationService = ServiceProvider.Instance.GetService<IApplicationService>();
            var serviceManager = ServiceProvider.Instance.GetService<IServiceManager>();
            var logger = ServiceProvider.Instance.GetService<ILogger<WindowsInternalEventSubscriptionManager>>();

            // Rebuilds the subscription manager from current registrations plus the status service
            // and monitor kept from the last RegisterApplicationServices call; before
            // RegisterServices has run, those two fields are null.
            var subscriberManager = new WindowsInternalEventSubscriptionManager(_stateProcessor, _client,
                applicationService, serviceManager,
                ServiceProvider.Instance.ResolveInstance<IConnectionManager>(),
                _connectivityViewModel,
                ServiceProvider.Instance.ResolveInstance<IClientSynchronizationTaskStatusPublisher>(),
                ServiceProvider.Instance.ResolveInstance<IServerClientSynchronizationManager>(false) as IClientSynchronizationManager,
                ServiceProvider.Instance.ResolveInstance<IEventProcessor>(),
                ServiceProvider.Instance.ResolveInstance<ITerminalStatusService>(),
                ServiceProvider.Instance.ResolveInstance<ISimpleStateService>(), ClientInterface, _statusService,
                _interprocessTerminalMonitor, logger);
            // Registered without an explicit behavior, unlike the OverwriteIfExists call in
            // RegisterApplicationServices.
            ServiceProvider.Instance.RegisterInstance<IWindowSubscriptionManager>(subscriberManager);
        }

        protected void RegisterUpdateProvider()
        {
            // The token provider takes the frontend options provider, resolved with the false
            // overload.
            ServiceProvider.Instance.RegisterInstance<ISecurityTokenProvider>(new SecurityTokenProvider(
                    ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceOptionsProvider>(false),
                    ServiceProvider.Instance.ResolveInstance<ILoggerFactory>()
                        .CreateLogger<SecurityTokenProvider>())
                , AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Creates its own InterprocessCommunicator, apart from the terminal status monitor's.
            var patchAvailabilityCheckService = new PatchAvailabilityCheckService(new InterprocessCommunicator(_loggerFactory.CreateLogger<InterprocessCommunicator>()), _loggerFactory.CreateLogger<PatchAvailabilityCheckService>());
            ServiceProvider.Instance.RegisterInstance<IPatchAvailabilityCheckService>(patchAvailabilityCheckService);

            // Immediate patch discovery builds on the availability check service registered just
            // above, together with the application utility from the constructor.
            var immediatePatchDiscoveryService = new ImmediatePatchDiscoveryService(
                patchAvailabilityCheckService, 
                _applicationUtility, 
                _loggerFactory.CreateLogger<ImmediatePatchDiscoveryService>());
            ServiceProvider.Instance.RegisterInstance<IImmediatePatchDiscoveryService>(immediatePatchDiscoveryService);
        }
    }
}
