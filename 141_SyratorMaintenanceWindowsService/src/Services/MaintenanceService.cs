/*
 * Hosts a Windows service that starts, stops and pauses a set of injected maintenance workers
 * together with an interprocess channel and its message routing. The constructor stores the
 * dependencies and either sets up the upgrade web client's transient dependencies at once or arms
 * a one-shot timer that keeps retrying every minute until setup is possible and succeeds. OnStart
 * opens the channel, starts routing and then starts each worker through StartServices, while
 * OnStop only stops routing and closes the channel. StopServices runs on shutdown and on suspend,
 * and resume reopens everything. Configuration change events either rerun the client setup or
 * report the service status.
 */
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Syrator.Maintenance.WindowsService.Helpers;
using Syrator.Maintenance.WindowsService.Interfaces;
using Pos.InStore.Maintenance.WindowsService.Resources;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.EventLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;

namespace Syrator.Maintenance.WindowsService.Services
{
    /// <summary>
    /// Partial class to contain the logic for the windows maintenance service to run in both console and release mode.
    /// </summary>
    internal partial class MaintenanceService : ServiceBase
    {
        /// <summary>
        /// Not readonly because OnShutdown unsubscribes from its events and sets it to null, so a
        /// second shutdown skips the unsubscribe.
        /// </summary>
        private IAppConfig _appConfig;
        /// <summary>
        /// Written by each GetTempLogger call and read by the filter lambda of every event log
        /// logger already created, so a later call also changes the threshold of older loggers.
        /// </summary>
        private LogLevel _logLevel;

        // Services
        private readonly IEnumerable<IDownloadCheckService> _upgradeServices;
        private readonly IDownloadService _downloadService;
        private readonly IInstallationService _installationService;
        private readonly IInterprocessController _interprocessController;
        private readonly IErrorReportingMonitor _errorReportingMonitor;
        private readonly IInterprocessMessageRouter _interprocessMessageRouter;
        private readonly ILogger<MaintenanceService> _logger;
        private readonly ILogShippingService _logShippingService;
        private readonly ITerminalMonitoringService _terminalMonitoringService;
        private readonly ITimeSynchronizationService _timeSynchronizationService;
        private readonly IUpgradeWebServiceClient _upgradeWebServiceClient;
        /// <summary>
        /// Delay in milliseconds (one minute) used each time the one-shot setup timer is armed; the
        /// period is always -1, so it never repeats by itself.
        /// </summary>
        private const int UpgradeWebClientInitCheckInterval = 60000;
        /// <summary>
        /// OnStart logs a warning instead of information when its total time exceeds this many
        /// milliseconds, for example 16,200 ms.
        /// </summary>
        private const int WarningElapsedMilliseconds = 15000;
        /// <summary>
        /// Created disabled and only armed through Change with a due time and no period, so each
        /// firing has to re-arm it explicitly.
        /// </summary>
        private System.Threading.Timer _upgradeWebClientInitTimer;

        public MaintenanceService(ILogger<MaintenanceService> logger,
            IInterprocessController interprocessController,
            IEnumerable<IDownloadCheckService> upgradeServices,
            IInstallationService installationService,
            ITerminalMonitoringService terminalMonitoringService,
            ITimeSynchronizationService timeSynchronizationService,
            IInterprocessMessageRouter interprocessMessageRouter,
            IFileUtility fileUtility,
            IDownloadService downloadService,
            IAppConfig appConfig,
            IUpgradeWebServiceClient upgradeWebServiceClient,
            ILogShippingService logShippingService,
            IErrorReportingMonitor errorReportingMonitor)
        {
            // Sets ServiceName and creates the container that Dispose checks before it also
            // disposes the setup timer.
            InitializeComponent();

            // Turns off the automatic start and stop entries that ServiceBase would otherwise
            // write to the Application event log.
            AutoLog = false;

            _logger = logger;
            
            // The file utility is used only here and is not kept in a field.
            fileUtility.CreateUpgradeDirectory();

            _appConfig = appConfig;
            _downloadService = downloadService;
            _installationService = installationService;
            _interprocessController = interprocessController;
            _interprocessMessageRouter = interprocessMessageRouter;
            _terminalMonitoringService = terminalMonitoringService;
            _timeSynchronizationService = timeSynchronizationService;
            _upgradeServices = upgradeServices;
            _upgradeWebServiceClient = upgradeWebServiceClient;
            _logShippingService = logShippingService ?? throw new ArgumentNullException(nameof(logShippingService));
            _errorReportingMonitor = errorReportingMonitor ?? throw new ArgumentNullException(nameof(errorReportingMonitor));
            // A due time and period of -1 (Timeout.Infinite) leave the timer stopped until one of
            // the Change calls below arms it.
            _upgradeWebClientInitTimer = new System.Threading.Timer(UpgradeWebClientInitTimerOnElapsed, null, -1, -1);

            // The event log logger records constructor progress with the log level read from
            // configuration at this moment.
            ILogger tempLogger = GetTempLogger();

            // With terminal and service details present, setup runs now, and if it throws,
            // InitializeUpgradeWebClientTransientDependencies arms the retry timer itself.
            if (_appConfig.IsTerminalAndServiceInformationPopulated)
            {
                tempLogger.LogInformation("MaintenanceService constructor: Terminal and Service information detected in App.config, initializing services.");
                InitializeUpgradeWebClientTransientDependencies(Guid.NewGuid());
                tempLogger.LogInformation("MaintenanceService constructor: Completed initializing services.");
            }
            else
            {
                tempLogger.LogInformation("MaintenanceService constructor: Terminal and Service information not detected in App.config, skipping initializing services.");
                _logger.LogInformation($"Timer set to initialize {Helpers.Constants.DOWNLOAD_CHECK_SERVICE} after {UpgradeWebClientInitCheckInterval} ms.");
                // Fires UpgradeWebClientInitTimerOnElapsed once after 60,000 ms, which re-arms or
                // retries until setup goes through.
                _upgradeWebClientInitTimer.Change(UpgradeWebClientInitCheckInterval, -1);
            }

            // Subscribing after the first setup attempt means changes raised from here on trigger
            // a fresh setup or a status report.
            _appConfig.ServiceDetailsChanged += OnServiceDetailsChanged;
            _appConfig.TerminalInformationChanged += OnTerminalInformationChanged;

            tempLogger.LogInformation("MaintenanceService constructor: Finished");
        }

        /// <summary>
        /// Each call builds a new LoggerFactory with a single event log provider and refreshes
        /// _logLevel, so the filter passes only entries at or above the configured level.
        /// </summary>
        private ILogger<MaintenanceService> GetTempLogger()
        {
            _logLevel = _appConfig.GetLogLevel();

            return new LoggerFactory(new[] { new EventLogLoggerProvider(new EventLogSettings
            {
                LogName = Helpers.Constants.EVENT_LOG_NAME,
                SourceName = Helpers.Constants.EVENT_LOG_SOURCE,
                Filter = (source, logLevel) => logLevel >= _logLevel
            }) }).CreateLogger<MaintenanceService>();
        }

        /// <summary>
        /// Public entry point also used by the timer callback and the service details event; each
        /// call logs under its own correlation id so attempts can be told apart in the logs.
        /// </summary>
        public void InitializeUpgradeWebClientTransientDependencies(Guid correlationId)
        {
            ILogger tempLogger = GetTempLogger();

            try
            {
                tempLogger.LogInformation("Starting DownloadCheckService. CorrelationId:{correlationId}", correlationId);
                _upgradeWebServiceClient.InitializeTransientDependencies();
                tempLogger.LogInformation("Finished starting DownloadCheckService. CorrelationId:{correlationId}", correlationId);
            }
            catch (Exception ex)
            {
                // Failure is written both to the event log logger and to the injected logger, and
                // is not rethrown, so the constructor and event handlers continue.
                tempLogger.LogError(ex, "Failed to initialize service DownloadCheckService CorrelationId:{correlationId}", correlationId);
                _logger.LogError(ex, "Failed to initialize service DownloadCheckService CorrelationId:{correlationId}", correlationId);

                // Re-arms the one-shot timer so another attempt follows in one minute; on success
                // nothing re-arms it.
                _upgradeWebClientInitTimer.Change(UpgradeWebClientInitCheckInterval, -1);
                _logger.LogInformation($"Timer set to initialize {Helpers.Constants.DOWNLOAD_CHECK_SERVICE} after {UpgradeWebClientInitCheckInterval} ms.");
            }
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Suspend stops routing before the workers, and the resume cases reopen the channel
            // and routing before restarting the workers.
            switch (powerStatus)
            {
                case PowerBroadcastStatus.Suspend:
                    _interprocessMessageRouter.StopMessageRouting();
                    StopServices();
                    _logger.LogInformation("Computer is SUSPENDED");
                    break;

                case PowerBroadcastStatus.ResumeCritical:
                case PowerBroadcastStatus.ResumeSuspend:
                case PowerBroadcastStatus.ResumeAutomatic:
                    _interprocessController.OpenCommunication();
                    _interprocessMessageRouter.StartMessageRouting();
                    StartServices();
                    _logger.LogInformation("Computer is RESUMING");
                    break;
            }

            // The base result is returned for every status, including ones not handled above.
            return base.OnPowerEvent(powerStatus);
        }

        /// <summary>
        /// Any change to service details reruns the full client setup with a new correlation id.
        /// </summary>
        private void OnServiceDetailsChanged(object sender, EventArgs args)
        {
            InitializeUpgradeWebClientTransientDependencies(Guid.NewGuid());
        }

        protected override void OnShutdown()
        {
            _interprocessMessageRouter.StopMessageRouting();

            if (_interprocessController.CommunicationState != CommunicationState.Closed ||
               _interprocessController.CommunicationState != CommunicationState.Closing)
            {
                _interprocessController.CloseCommunication();
            }

            // After this block _appConfig is null, so it runs at most once per instance.
            if (_appConfig != null)
            {
                _appConfig.ServiceDetailsChanged -= OnServiceDetailsChanged;
                _appConfig.TerminalInformationChanged -= OnTerminalInformationChanged;
                _appConfig = null;
            }

            // Unlike OnStop, shutdown also stops every worker through StopServices.
            StopServices();
            _logger.LogInformation($"{ServiceResources.ServiceName} is SHUTDOWN");

            base.OnShutdown();
        }

        protected override void OnStart(string[] args)
        {
            ILogger tempLogger = GetTempLogger();
            tempLogger.LogInformation("OnStart: Started");

            try
            {
                // A single stopwatch spans all three steps, so each logged time is cumulative
                // since OnStart began.
                Stopwatch timer = Stopwatch.StartNew();

                if (_interprocessController.CommunicationState != CommunicationState.Opened ||
                   _interprocessController.CommunicationState != CommunicationState.Opening)
                {
                    _interprocessController.OpenCommunication();
                }

                tempLogger.LogInformation($"OnStart: Completed interprocess OpenCommunication at {timer.ElapsedMilliseconds:N0} ms");

                // Routing is started after the channel is opened and before the workers start.
                _interprocessMessageRouter.StartMessageRouting();

                tempLogger.LogInformation($"OnStart: Completed starting interprocess message routing at {timer.ElapsedMilliseconds:N0} ms");

                StartServices();

                tempLogger.LogInformation($"OnStart: Completed starting internal services at {timer.ElapsedMilliseconds:N0} ms");

                if (timer.ElapsedMilliseconds > WarningElapsedMilliseconds)
                {
                    tempLogger.LogWarning($"OnStart: Finished MaintenanceService.OnStart in {timer.ElapsedMilliseconds:N0} ms, above warning threshold of {WarningElapsedMilliseconds:N0} ms");
                }
                else
                {
                    tempLogger.LogInformation($"OnStart: Finished MaintenanceService.OnStart in {timer.ElapsedMilliseconds:N0} ms");
                }
            }
            catch (Exception ex)
            {
                tempLogger.LogError(ex, $"FAILED to START Service due to an EXCEPTION");
                // Rethrowing lets the service controller see the start as failed instead of
                // running half-started.
                throw;
            }
        }

        /// <summary>
        /// Stops routing and closes the channel but does not call StopServices.
        /// </summary>
        protected override void OnStop()
        {
            _interprocessMessageRouter.StopMessageRouting();

            if (_interprocessController.CommunicationState != CommunicationState.Closed ||
                _interprocessController.CommunicationState != CommunicationState.Closing)
            {
                _interprocessController.CloseCommunication();
            }

            _logger.LogInformation($"{ServiceResources.ServiceName} has STOPPED");
        }

        private void OnTerminalInformationChanged(object sender, EventArgs args)
        {
            // Wait blocks the thread raising the event until the report completes, and a failure
            // surfaces as an AggregateException to that caller.
            _upgradeWebServiceClient.ReportWindowsServiceStatusAsync(Guid.NewGuid()).Wait();
        }

        /// <summary>
        /// Runs the same start and stop logic in a console session, blocking on ReadLine until a
        /// line is entered before stopping.
        /// </summary>
        public void RunAsConsole(string[] args)
        {
            // Console Mode
            OnStart(args);
            Console.WriteLine(ServiceResources.ConsoleExitMessage);
            Console.ReadLine();
            OnStop();
        }

        /// <summary>
        /// Workers start in a fixed order; an exception from any one propagates to OnStart and
        /// leaves the later ones unstarted, and each log line shows cumulative milliseconds.
        /// </summary>
        private void StartServices()
        {
            Stopwatch timer = Stopwatch.StartNew();

            _downloadService.StartUpgradeDownloadMonitoringService();
            _logger.LogInformation($"StartServices: Completed upgrade download monitoring service at {timer.ElapsedMilliseconds:N0} ms");

            // Every registered download check service is started in the order the injected
            // sequence yields them.
            foreach (IDownloadCheckService service in _upgradeServices)
            {
                service.Start();
                _logger.LogInformation($"StartServices: Completed launching service {service.GetType()} at {timer.ElapsedMilliseconds:N0} ms");
            }

            _installationService.StartInstallationService();
            _logger.LogInformation($"StartServices: Completed starting installation service at {timer.ElapsedMilliseconds:N0} ms");

            _terminalMonitoringService.StartTerminalMonitoring();
            _logger.LogInformation($"StartServices: Completed starting terminal monitoring service at {timer.ElapsedMilliseconds:N0} ms");

            _timeSynchronizationService.StartListening();
            _logger.LogInformation($"StartServices: Completed starting time sync service at {timer.ElapsedMilliseconds:N0} ms");

            _logShippingService.Start();
            _logger.LogInformation($"StartServices: Completed starting log shipping service at {timer.ElapsedMilliseconds:N0} ms");

            _errorReportingMonitor.Start();
            _logger.LogInformation($"StartServices: Completed starting error reporting monitor at {timer.ElapsedMilliseconds:N0} ms");
        }

        /// <summary>
        /// Stops the workers in the same order StartServices starts them, with no logging between
        /// steps.
        /// </summary>
        private void StopServices()
        {
            _downloadService.StopUpgradeDownloadMonitoringService();

            foreach (IDownloadCheckService service in _upgradeServices)
            {
                service.Stop();
            }

            _installationService.StopInstallationService();
            _terminalMonitoringService.StopTerminalMonitoring();
            _timeSynchronizationService.StopListening();
            _logShippingService.Stop();
            _errorReportingMonitor.Stop();
        }

        /// <summary>
        /// Runs on a thread pool thread; missing configuration re-arms the timer, full setup ends
        /// the retries, and anything else retries setup, which re-arms on failure.
        /// </summary>
        private void UpgradeWebClientInitTimerOnElapsed(object state)
        {
            if (!_appConfig.IsTerminalAndServiceInformationPopulated)
            {
                _logger.LogInformation($"Skip initializing upgrade service due to missing terminal or service information.");
                _upgradeWebClientInitTimer.Change(UpgradeWebClientInitCheckInterval, -1);
                return;
            }

            // All four providers on the client must report initialized for retries to stop; if any
            // one is not, setup runs again.
            if (_upgradeWebServiceClient.IsDownloadStatusProviderInitialized &&
                _upgradeWebServiceClient.IsUpgradeWebServiceQueuedNotificationServiceInitialized && 
                _upgradeWebServiceClient.IsMaintenanceServiceStatusProviderInitialized &&
                _upgradeWebServiceClient.IsUpdateProviderInitialized)
            {
                _logger.LogInformation($"Upgrade service has been fully initialized.");
                return;
            }

            _logger.LogInformation($"Running scheduled upgrade service initialization.");
            InitializeUpgradeWebClientTransientDependencies(Guid.NewGuid());
        }
    }
}
