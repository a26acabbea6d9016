/*
 * Starts and stops the register's connection-, state- and BMS-related services, all resolved from
 * the service provider when each method is called, so a missing registration is skipped rather
 * than failing. The BMS path runs in two stages. ServerConnectionInitialized puts EnsureBmsRunning
 * on the retrying task manager. TryStartUpgradeBmsTask builds the upgrade service clients and asks
 * EvaluateBmsUpgradeConditions which action to take. The update provider stored by
 * TryStartUpgradeBmsTask is what GetLatestBmsUpdate reads, so an evaluation before the first such
 * call gets no update record.
 */
using System;
using System.Net.Http;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.InStoreClientServiceProxy;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;
using Pos.Windows.Service.Patch;
using Pos.Windows.Service.Upgrade;
using Pos.Windows.Tasks;
using Syrator.AuthorizationService.Client;
using Syrator.Extensions.Configuration;
using Syrator.Services;
using Syrator.UpgradeService.Client;
using Syrator.UpgradeService.Client.TerminalAndBmsStatus;
using Syrator.UpgradeService.Common.Models;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Starts and stops the register's background services as the connection and the state come
    /// and go: the services initialized after the connection attempt (settings, state), the
    /// terminal status reporting, the immediate patch discovery, and the maintenance service
    /// (BMS): it keeps BMS running (retrying on the scheduled task manager) and decides whether
    /// this terminal installs or upgrades it.
    /// </summary>
    public class PosWindowsClientServiceManager : IServiceManager
    {
        /// <summary>
        /// May be null; every BMS member checks it before use except EnsureBmsRunning, which is
        /// only scheduled when it is set.
        /// </summary>
        private readonly BmsClient _bmsClient;
        private readonly PosWindowsClient _client;
        private readonly IConnectionManager _connectionManager;
        private readonly ILogger<PosWindowsClientServiceManager> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ISyratorServiceProvider _serviceProvider;
        /// <summary>
        /// Holds EnsureBmsRunning once scheduled; its Scheduled flag keeps repeated connection
        /// events from scheduling it twice.
        /// </summary>
        private readonly RetryingScheduledTaskManager _taskManager;
        private readonly UpgradeBmsTask _upgradeBmsTask;
        /// <summary>
        /// Replaced on each TryStartUpgradeBmsTask call that gets past its guard, and stays null
        /// until then.
        /// </summary>
        private IUpdateProvider _updateProvider;

        public PosWindowsClientServiceManager(IConnectionManager connectionManager, RetryingScheduledTaskManager taskManager,
            ILoggerFactory loggerFactory, BmsClient bmsClient, UpgradeBmsTask upgradeBmsTask, ISyratorServiceProvider serviceProvider,
            PosWindowsClient client)
        {
            _connectionManager = connectionManager;
            _taskManager = taskManager;
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger<PosWindowsClientServiceManager>();
            _bmsClient = bmsClient;
            _upgradeBmsTask = upgradeBmsTask;
            _serviceProvider = serviceProvider;
            _client = client;
        }

        /// <summary>
        /// A null connection makes the loop below call each service's parameterless Initialize.
        /// </summary>
        public bool Initialize() => Initialize(null);

        /// <summary>
        /// Initializes every other registered service that needs it; false when one fails.
        /// </summary>
        public bool Initialize(PosServiceClientConnection connection)
        {
            var result = true;
            foreach (var service in _serviceProvider.ResolveInstances<INeedInitialization>())
            {
                // If the provider lists this manager among the services, calling it here would
                // re-enter this method, so it is skipped.
                if (!ReferenceEquals(service, this))
                {
                    // The &= keeps initializing the remaining services after a failure; any false
                    // makes the result false, and no services at all gives true.
                    result &= connection == null ? service.Initialize() : service.Initialize(connection);
                }
            }

            return result;
        }

        public bool IsBmsInstalled() => _bmsClient?.IsBmsInstalled() ?? false;

        public void SetBmsUnableToStart(bool value)
        {
            if (_bmsClient != null)
            {
                _bmsClient.IsBmsUnableToStart = value;
            }
        }

        public void DisableConnectionDependentServices()
        {
            _serviceProvider.ResolveInstance<TerminalStatusReportingService.ITerminalStatusReportingService>()?.Stop();
        }

        public void EnableConnectionDependentServices()
        {
            _serviceProvider.ResolveInstance<TerminalStatusReportingService.ITerminalStatusReportingService>()?.Start();
        }

        public void InitializeStateDependentServices()
        {
            // A failure is only logged and does not stop the remaining services or get reported to
            // the caller.
            foreach (var service in _serviceProvider.ResolveInstances<INeedInitializationAfterConnectionAttempted>())
            {
                if (!service.Initialize())
                {
                    _logger.LogWarning($"{service.GetType().Name} did not initialize");
                }
            }
        }

        public void EnableStateDependentServices()
        {
            _serviceProvider.ResolveInstance<IImmediatePatchDiscoveryService>()?.Start();
        }

        public void InitializeAndEnableStateDependentServices()
        {
            // Initialization must come first so the discovery service starts against initialized
            // state.
            InitializeStateDependentServices();
            EnableStateDependentServices();
        }

        /// <summary>
        /// The register's hardware is brought up by its own host; nothing is started here.
        /// </summary>
        public void InitializeHardwareServices()
        {
            _logger.LogDebug("No hardware services to initialize");
        }

        /// <summary>
        /// Once the server connection is up, a patch already waiting is started, and BMS is kept
        /// running: the scheduled task retries until BMS runs (or is not installed).
        /// </summary>
        public void ServerConnectionInitialized()
        {
            // Runs on every call, even when the BMS scheduling below is skipped.
            _serviceProvider.ResolveInstance<IPatchAvailabilityCheckService>()?.StartPatchingIfPatchExists();
            if (_bmsClient == null || _taskManager.Scheduled)
            {
                return;
            }

            // The function must be set before scheduling, as the task manager runs whatever it
            // holds.
            _taskManager.FunctionToRun = EnsureBmsRunning;
            _taskManager.ScheduleIfNotExists();
        }

        public void TryStartUpgradeBmsTask(Guid locationId, Terminal terminal, string upgradeServiceUrl, IClientInterface clientInterface,
            bool bmsSelfUpgradeFeatureFlag, HttpClient clientProxy = null, System.Net.WebProxy webProxy = null)
        {
            // Returns silently with no task, a task already executing or no URL; _updateProvider
            // then keeps its earlier value.
            if (_upgradeBmsTask == null || _upgradeBmsTask.IsExecuting || string.IsNullOrEmpty(upgradeServiceUrl))
            {
                return;
            }

            try
            {
                // The HTTP client falls back from the given proxy client to a registered one, then
                // to a new one.
                var httpClient = new JsonHttpClient(clientProxy ?? _serviceProvider.ResolveInstance<HttpClient>() ?? new HttpClient(),
                    _loggerFactory.CreateLogger<JsonHttpClient>(), _serviceProvider.ResolveInstance<ISecurityTokenProvider>());
                var options = new UpgradeServiceOptions(upgradeServiceUrl);
                // Stored before the evaluation because GetLatestBmsUpdate reads the field, not a
                // local.
                _updateProvider = new UpdateProvider(httpClient, options);
                var statusProvider = new TerminalAndBmsStatusProvider(httpClient, options);

                // The evaluation makes blocking calls to the upgrade service on this thread.
                var upgradeType = EvaluateBmsUpgradeConditions(clientInterface, bmsSelfUpgradeFeatureFlag, out var message, out var record);
                _logger.LogInformation($"BMS upgrade: {upgradeType}. {message}");
                if (upgradeType == BmsUpgradeType.TerminalUpgradesBms)
                {
                    // The upgrade record and message found by the evaluation are passed on, so the
                    // task does not ask again.
                    _upgradeBmsTask.TryExecute(locationId, terminal, _updateProvider, statusProvider, record, message, clientProxy, webProxy);
                }
                else if (upgradeType == BmsUpgradeType.TerminalSendsStatusOnly && terminal != null)
                {
                    // Only sent when a terminal is known; the blocking wait rethrows a failed
                    // request, which the catch below logs.
                    statusProvider.UpsertTerminalAndBmsStatusAsync(Guid.NewGuid(), locationId, terminal.Number, new TerminalAndBmsStatus
                    {
                        Requestor = ProductType.Pos,
                        TerminalVersion = GetType().Assembly.GetName().Version.ToString(),
                        BmsVersion = _bmsClient.GetBmsExeVersion(),
                        BmsInstalled = _bmsClient.IsBmsInstalled()
                    }).GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                // No failure leaves this method; the caller gets no result either way.
                _logger.LogError(ex, "Unable to start the BMS upgrade");
            }
        }

        /// <summary>
        /// BMS that upgrades itself is left to do so; a missing or failing BMS is installed by this
        /// terminal; otherwise the terminal upgrades BMS when the upgrade service has an active
        /// maintenance upgrade newer than the installed exe, and only reports status when not.
        /// </summary>
        public BmsUpgradeType EvaluateBmsUpgradeConditions(IClientInterface clientInterface, bool bmsSelfUpgradeFeatureFlag,
            out string additionalMsg, out StatusUpdateResult upgradeAndPatchRecord)
        {
            // Stays null for NoUpgrade and BmsUpgradesItself, which never ask the upgrade service.
            upgradeAndPatchRecord = null;
            if (_bmsClient == null)
            {
                additionalMsg = "No BMS client";
                return BmsUpgradeType.NoUpgrade;
            }

            // Checked before the feature flag: a missing or failing BMS is installed by the
            // terminal even when BMS would upgrade itself.
            if (!_bmsClient.BmsExeExists() || _bmsClient.IsBmsUnableToStart)
            {
                additionalMsg = _bmsClient.IsBmsUnableToStart ? "BMS is unable to start" : "BMS is not installed";
                // With no readable exe, the lowest version string stands for the installed one.
                upgradeAndPatchRecord = GetLatestBmsUpdate(clientInterface, "0.0.0.0");
                return BmsUpgradeType.TerminalUpgradesBms;
            }

            if (bmsSelfUpgradeFeatureFlag)
            {
                additionalMsg = "BMS upgrades itself";
                return BmsUpgradeType.BmsUpgradesItself;
            }

            // Null when the version can't be read; an active record then always differs and
            // triggers an upgrade.
            var version = _bmsClient.GetBmsExeVersion();
            upgradeAndPatchRecord = GetLatestBmsUpdate(clientInterface, version);
            var upgrade = upgradeAndPatchRecord?.UpgradeRecord;
            if (upgrade != null && upgrade.IsActive && upgrade.Version != version)
            {
                additionalMsg = $"BMS {version} upgrades to {upgrade.Version}";
                return BmsUpgradeType.TerminalUpgradesBms;
            }

            additionalMsg = $"BMS {version} is current";
            return BmsUpgradeType.TerminalSendsStatusOnly;
        }

        public void Dispose()
        {
            // Only the task manager is disposed, which ends the BMS retry task; the other services
            // belong to the provider.
            _taskManager?.Dispose();
        }

        private StatusUpdateResult GetLatestBmsUpdate(IClientInterface clientInterface, string version)
        {
            // Blocks until the upgrade service answers; returns null while no provider has been
            // built.
            return _updateProvider?.GetLatestUpdateSinceVersionAsync(Guid.NewGuid(), clientInterface.LocationId, ProductType.Maintenance, version)
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// True (done) when BMS runs or is not installed; otherwise tries to start its service and
        /// marks BMS unable to start when that fails, so the task retries.
        /// </summary>
        private bool EnsureBmsRunning()
        {
            // A service that is not installed counts as done, so the retries end without trying to
            // start it.
            if (!_bmsClient.IsBmsInstalled() || _bmsClient.IsBmsRunning())
            {
                return true;
            }

            try
            {
                using (var controller = new ServiceController(BmsClient.BmsServiceName))
                {
                    // Start throws if the service can't be started, and WaitForStatus throws after
                    // 30 seconds without reaching Running; both land in the catch.
                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                }

                // Cleared so the next evaluation no longer treats BMS as needing an install.
                _bmsClient.IsBmsUnableToStart = false;
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "BMS is unable to start");
                // Setting this makes EvaluateBmsUpgradeConditions choose TerminalUpgradesBms on
                // its next call.
                _bmsClient.IsBmsUnableToStart = true;
                return false;
            }
        }

        /// <summary>
        /// The upgrade service's address for the upgrade service clients.
        /// </summary>
        private sealed class UpgradeServiceOptions : IValidatingConfigurationProvider<UpgradeServiceClientOptions>
        {
            private readonly UpgradeServiceClientOptions _options;

            public UpgradeServiceOptions(string upgradeServiceUrl)
            {
                // Built once per upgrade attempt from the URL passed in, and handed to both
                // upgrade service clients unchanged.
                _options = new UpgradeServiceClientOptions { UpgradeServiceUrl = upgradeServiceUrl };
            }

            public UpgradeServiceClientOptions GetConfiguration() => _options;
        }
    }
}
