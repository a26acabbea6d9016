/*
 * Wraps the clients of a remote upgrade service for this maintenance service: it checks for
 * available updates and patches, and sends status, download, patch and health reports. Nothing
 * works until InitializeTransientDependencies runs. That method stops and disposes the previous
 * heartbeat and notification services, builds a private dependency-injection container, and takes
 * the providers from it. It then starts both background services and queues an initial status
 * record. Until that call, and whenever the update or notification pieces are missing, the query
 * methods return empty results and the report methods log and return. Reports are not sent
 * directly; they are turned into commands and put on the queued notification service.
 */
using System;
using Syrator.Maintenance.WindowsService.Extensions;
using System.Net.Http;
using System.Threading.Tasks;
using Syrator.Extensions.DependencyInjection;
using Syrator.Maintenance.WindowsService.Helpers;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.SecurityToken;
using Syrator.Maintenance.WindowsService.Services;
using Syrator.UpgradeService.Client;
using Syrator.UpgradeService.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Its provider fields stay null until the first InitializeTransientDependencies call, and each
    /// later call replaces them, so every public method checks the matching Is…Initialized property
    /// before using one.
    /// </summary>
    public class UpgradeWebServiceClient : IUpgradeWebServiceClient
    {
        /// <summary>
        /// Shared as the same instance with the private container and read on every call for
        /// location, terminal, system and group identifiers.
        /// </summary>
        private readonly IAppConfig _appConfig;

        /// <summary>
        /// Handed unchanged to the private container, where the queued notification service can
        /// resolve it.
        /// </summary>
        private readonly IPersistentQueueFactory _persistentQueueFactory;

        private readonly HttpClient _httpClient;

        /// <summary>
        /// Called inside the container's IHeartbeatService registration, so a new heartbeat service
        /// is built on each rebuild.
        /// </summary>
        private readonly IHeartbeatServiceFactory _heartbeatServiceFactory;

        /// <summary>
        /// Taken only by InitializeTransientDependencies, so two rebuilds cannot interleave their
        /// stop, dispose and start steps; the query and report methods read the fields without it.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Not readonly because each rebuild assigns a new instance taken from the container.
        /// </summary>
        private IDownloadStatusProvider _downloadStatusProvider;

        private readonly ILoggerFactory _loggerFactory;

        private readonly ILogger<UpgradeWebServiceClient> _logger;

        private IMaintenanceServiceStatusProvider _maintenanceServiceStatusProvider;

        private IUpgradeWebServiceQueuedNotificationService _upgradeWebServiceQueuedNotificationService;

        private IPatchRecordProvider _patchRecordProvider;

        private readonly ISecurityTokenProviderProvider _securityTokenProviderFactory;

        private IUpdateProvider _updateProvider;

        private IHeartbeatService _heartbeatService;

        /// <summary>
        /// Version string passed to the logging setup and included in every maintenance status
        /// command.
        /// </summary>
        private readonly string _bmsVersion;

        /// <summary>
        /// Each flag is true once the matching field has been assigned by
        /// InitializeTransientDependencies, and stays false if the rebuild fails before reaching
        /// it.
        /// </summary>
        public bool IsDownloadStatusProviderInitialized => _downloadStatusProvider != null;
        public bool IsUpgradeWebServiceQueuedNotificationServiceInitialized => _upgradeWebServiceQueuedNotificationService != null;
        public bool IsMaintenanceServiceStatusProviderInitialized => _maintenanceServiceStatusProvider != null;
        public bool IsUpdateProviderInitialized => _updateProvider != null;
        public bool IsPatchRecordProviderInitialized => _patchRecordProvider != null;

        public UpgradeWebServiceClient(
            ISecurityTokenProviderProvider securityTokenProviderFactory,
            IAppConfig appConfig,
            IPersistentQueueFactory persistentQueueFactory,
            HttpClient httpClient,
            IHeartbeatServiceFactory heartbeatServiceFactory,
            string bmsVersion,
            ILoggerFactory loggerFactory)
        {
            _appConfig = appConfig;
            // All constructor dependencies except appConfig are null-checked here.
            _persistentQueueFactory = persistentQueueFactory ??  throw new ArgumentNullException(nameof(persistentQueueFactory));
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _heartbeatServiceFactory = heartbeatServiceFactory ?? throw new ArgumentException(nameof(heartbeatServiceFactory));
            _securityTokenProviderFactory = securityTokenProviderFactory ?? throw new ArgumentNullException(nameof(securityTokenProviderFactory));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _bmsVersion = bmsVersion ?? throw new ArgumentNullException(nameof(bmsVersion));
            // Typed logger for this class; the factory itself is kept for the wrapper registered
            // in the container.
            _logger = loggerFactory.CreateLogger<UpgradeWebServiceClient>();
        }

        /// <summary>
        /// Returns a default StatusUpdateResult both when the update provider is missing and when
        /// the lookup throws, so callers cannot tell an empty answer from a failure.
        /// </summary>
        public async Task<StatusUpdateResult> GetAvailableBmsUpdate(Guid correlationId, string currentVersion)
        {
            try
            {
                if (!IsUpdateProviderInitialized)
                {
                    _logger.LogWarning("Upgrade service not available. CorrelationId:{correlationId}", correlationId);
                    return new StatusUpdateResult();
                }

                _logger.LogInformation("Checking for Maintenance upgrade from Version:{version} at Location:{locationId}. CorrelationId:{correlationId}",
                    currentVersion, _appConfig.TerminalInformation.LocationGuid, correlationId);

                // Asks for the newest Maintenance product release after the caller's version,
                // scoped to this location and system.
                return await _updateProvider.GetLatestUpdateSinceVersionAsync(correlationId, _appConfig.TerminalInformation.LocationGuid,
                    ProductType.Maintenance, currentVersion, _appConfig.SystemId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Check for an available Maintenance update failed. CorrelationId:{correlationId}", correlationId);
            }
            // Reached only through the catch block, because the try block returns on both of its
            // paths.
            return new StatusUpdateResult();
        }

        /// <summary>
        /// Unlike GetAvailableBmsUpdate, this method has no try/catch, so exceptions from the
        /// provider reach the caller.
        /// </summary>
        public async Task<StatusUpdateResult> GetAvailableTerminalUpdate(Guid correlationId)
        {
            if (!IsUpdateProviderInitialized)
            {
                _logger.LogWarning("Unable to check for available terminal updates. Upgrade service client is not initialized. CorrelationId:{correlationId}",
                    correlationId);
                return new StatusUpdateResult();
            }

            _logger.LogInformation("Checking for POS upgrade from Version:{version}. CorrelationId:{correlationId}", _appConfig.TerminalInformation.Version,
                correlationId);

            // Uses the POS product type and the terminal's own installed version from
            // configuration, not a version passed by the caller.
            return await _updateProvider.GetLatestUpdateSinceVersionAsync(correlationId, _appConfig.TerminalInformation.LocationGuid, ProductType.Pos,
                _appConfig.TerminalInformation.Version, _appConfig.SystemId).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Queries the POS upgrade, the Maintenance upgrade and the active patches in one request;
        /// exceptions reach the caller.
        /// </summary>
        public async Task<LatestUpgradesAndActivePatches> GetAllAvailableUpdatesAndPatches(Guid correlationId, string currentVersion)
        {
            if (!IsUpdateProviderInitialized)
            {
                _logger.LogWarning("Unable to check for available updates and patches. Upgrade service client is not initialized. CorrelationId:{correlationId}",
                    correlationId);
                return new LatestUpgradesAndActivePatches();
            }

            // Built with string interpolation, so the values are written into the text rather than
            // kept as structured log fields.
            _logger.LogInformation($"Checking for POS upgrade from Version:{_appConfig.TerminalInformation.Version}. CorrelationId:{correlationId}\n" +
                    $"Checking for Maintenance upgrade from Version:{currentVersion} at Location:{_appConfig.TerminalInformation.LocationGuid}.\n" +
                    "Checking for all available patches. \n" +
                    $"GroupId provided:{_appConfig.GroupId}.");

            // Passes the terminal's POS version and the caller's Maintenance version side by side,
            // together with the group id used to select patches.
            return await _updateProvider.GetLatestAllUpdatesSinceVersionAsync(correlationId, _appConfig.TerminalInformation.LocationGuid,
                    ProductType.Maintenance, _appConfig.TerminalInformation.Version, currentVersion, _appConfig.SystemId, _appConfig.GroupId)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs synchronously and blocks the calling thread until the initial status record is
        /// queued.
        /// </summary>
        public void InitializeTransientDependencies()
        {
            lock (_lock)
            {
                // Clean up notification service
                _upgradeWebServiceQueuedNotificationService?.Stop();
                // Clearing the field after disposal means that if the rebuild below throws,
                // IsUpgradeWebServiceQueuedNotificationServiceInitialized reports false and the
                // report methods skip, instead of using a disposed service.
                _upgradeWebServiceQueuedNotificationService?.Dispose();
                _upgradeWebServiceQueuedNotificationService = null;
                
                // Clean up heartbeat service
                _heartbeatService?.Stop();
                _heartbeatService?.Dispose();
                // Cleared for the same reason: a failed rebuild leaves no disposed heartbeat in
                // place.
                _heartbeatService = null;

                // Declared before the container is built because the logging registration's lambda
                // captures this variable; it resolves the error-reporting service only after the
                // assignment below, and returns null through the ?. before then.
                Microsoft.Extensions.DependencyInjection.ServiceProvider serviceProvider = null;

                // The upgrade service URL is read from configuration again on every rebuild, so a
                // changed URL takes effect on the next call.
                var upgradeServiceClientOptions = new UpgradeServiceClientOptions
                {
                    UpgradeServiceUrl = _appConfig.ServiceDetails.UpgradeServiceUrl.ToString(),
                };

                var serviceCollection = new ServiceCollection();
                
                // Outer instances such as the queue factory, HTTP client and configuration are
                // registered as singletons, so the container hands out the same objects this class
                // holds.
                serviceProvider = serviceCollection
                    .AddScoped<IHmacRequestSignerProvider, HmacRequestSignerProvider>()
                    .AddScoped<ISecurityTokenProviderProvider, SecurityTokenProviderProvider>()
                    .AddScoped<IAccessKeyLocalStorageProvider, AccessKeyLocalStorageProvider>()
                    .AddBmsLogging(() => serviceProvider?.GetService<InStore.Logging.ErrorReporting.ReportingTask.IErrorReportingService>(),
                        _bmsVersion, _appConfig.JsonConfig)
                    .AddSingleton(s => s.GetService<ISecurityTokenProviderProvider>().Get(true))
                    .AddUpgradeServiceClient(upgradeServiceClientOptions)
                    .AddSingleton(s => _persistentQueueFactory)
                    .AddSingleton<ILoggerWrapper<UpgradeWebServiceQueuedNotificationService>>(s => new LoggerWrapper<UpgradeWebServiceQueuedNotificationService>(_loggerFactory))
                    .AddSingleton<IHeartbeatService>(s => _heartbeatServiceFactory.Create(s.GetRequiredService<IAppConfig>(),
                        s.GetRequiredService<IMaintenanceServiceStatusProvider>(),
                        s.GetRequiredService<ILogger<HeartbeatService>>()))
                    .AddSingleton(_httpClient)
                    .AddSingleton(_appConfig)
                    .AddSingleton<IUpgradeWebServiceQueuedNotificationService, UpgradeWebServiceQueuedNotificationService>()
                    .BuildServiceProvider();

                // GetRequiredService throws if a service is not registered; a throw here leaves
                // the later fields holding values from the previous call, while the heartbeat and
                // notification fields stay null.
                _maintenanceServiceStatusProvider = serviceProvider.GetRequiredService<IMaintenanceServiceStatusProvider>();
                _downloadStatusProvider = serviceProvider.GetRequiredService<IDownloadStatusProvider>();
                _updateProvider = serviceProvider.GetRequiredService<IUpdateProvider>() ?? throw new ArgumentNullException(nameof(_updateProvider));
                _patchRecordProvider = serviceProvider.GetRequiredService<IPatchRecordProvider>() ?? throw new ArgumentNullException(nameof(_patchRecordProvider));
                _heartbeatService = serviceProvider.GetRequiredService<IHeartbeatService>();
                // The heartbeat starts before the notification service exists and before the
                // initial status record is queued.
                _heartbeatService.Start();

                _upgradeWebServiceQueuedNotificationService = serviceProvider.GetRequiredService<IUpgradeWebServiceQueuedNotificationService>();
                // The notification queue must be started before the enqueue below.
                _upgradeWebServiceQueuedNotificationService.Start();
                
                // Builds the same upsert command as ReportWindowsServiceStatusAsync, but with a
                // fresh correlation id because no caller id exists here.
                MaintenanceServiceCommand<MaintenanceServiceStatusUpdate> command = _maintenanceServiceStatusProvider.CreateUpsertMaintenanceServiceStatusCommand(
                    Guid.NewGuid(), _appConfig.TerminalInformation.LocationGuid,
                    _appConfig.TerminalInformation.TerminalNumber, _appConfig.HeartbeatFrequencyInSeconds, _appConfig.TerminalInformation.Version,
                    _bmsVersion, _appConfig.SystemId, _appConfig.TerminalInformation.TerminalName, _appConfig.TerminalInformation.TerminalType.ToUpgradeServiceTerminalType(),
                    _appConfig.GroupId);
                // Wait blocks inside the lock until the record is queued; a failure surfaces as an
                // AggregateException to the caller of InitializeTransientDependencies.
                _upgradeWebServiceQueuedNotificationService.EnqueueNotificationAsync(Guid.NewGuid(), command.Url, command.Payload, command.SystemId).Wait();
            }
        }

        /// <summary>
        /// Sends a health ping for this terminal; failures are only logged and never thrown.
        /// </summary>
        public async Task PingAsync(Guid correlationId)
        {
            try
            {
                if (!IsMaintenanceServiceStatusProviderInitialized)
                {
                    // The doubled braces in the interpolated string produce a literal
                    // {CorrelationId}, so it still works as a structured-logging placeholder.
                    _logger.LogDebug($"PingAsync skipped, MaintenanceServiceStatusProvider uninitialized. CorrelationId: {{CorrelationId}}", correlationId);
                    return;
                }

                HealthCheckStatus result = await _maintenanceServiceStatusProvider.PingAsync(correlationId, _appConfig.TerminalInformation.LocationGuid,
                    _appConfig.TerminalInformation.TerminalNumber, _appConfig.SystemId).ConfigureAwait(false);

                // Only the SystemIdNotFound result is logged; any other result code passes
                // silently.
                if (result.ResultCode == HealthCheckResultCode.SystemIdNotFound)
                {
                    _logger.LogWarning("Unable to retrieve systemId for terminal {LocationId}/{TerminalNumber}. Terminal health status hasn't been persisted. CorrelationId: {CorrelationId}",
                        _appConfig.TerminalInformation.LocationGuid, _appConfig.TerminalInformation.TerminalNumber, correlationId);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"PingAsync failed. CorrelationId: {{CorrelationId}}", correlationId);
            }
        }

        /// <summary>
        /// Reporting is best effort: errors are logged at critical level and never thrown, so a
        /// lost patch status does not stop the caller.
        /// </summary>
        public async Task TryReportPatchStatusAsync(Guid correlationId, long patchId, PatchStatusType status, string statusDetails)
        {
            // Shared template whose four placeholders are filled in order by correlationId,
            // patchId, status and statusDetails in each log call below.
            const string message = "CorrelationId: {CorrelationId}, Patch ID: {patchId}, Status: {status}, Details: {details}.";

            try
            {
                // Only the notification service is checked; the patch record provider is assigned
                // during the same rebuild.
                if (!IsUpgradeWebServiceQueuedNotificationServiceInitialized)
                {
                    _logger.LogCritical("Notification Service is not initialized, patch status record cannot be reported." + Environment.NewLine + message, correlationId,
                        patchId, status, statusDetails);
                    return;
                }

                _logger.LogInformation("Reporting Patch Status. " + Environment.NewLine + message, correlationId, patchId, status, statusDetails);

                // The command carries the target URL, payload and system id; the queue sends them
                // later, so a return from this method means the report was queued, not delivered.
                var command = _patchRecordProvider.CreatePatchStatusUpdateCommand(_appConfig.SystemId, _appConfig.TerminalInformation.LocationGuid,
                    _appConfig.TerminalInformation.TerminalNumber, patchId, status, statusDetails);
                await _upgradeWebServiceQueuedNotificationService.EnqueueNotificationAsync(correlationId, command.Url, command.Payload,
                    command.SystemId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, $"ReportPatchStatusAsync failed." + Environment.NewLine + message, correlationId, patchId, status, statusDetails);
            }
        }

        /// <summary>
        /// Skips quietly at debug level unless both the download status provider and the
        /// notification service exist.
        /// </summary>
        public async Task ReportDownloadStatusAsync(Guid correlationId, int retryCount, string versionDownloaded, string downloadStatusString)
        {
            try
            {
                if (!IsDownloadStatusProviderInitialized || !IsUpgradeWebServiceQueuedNotificationServiceInitialized)
                {
                    _logger.LogDebug("ReportDownloadStatusAsync skipped. CorrelationId: {CorrelationId}", correlationId);
                    return;
                }

                // The retry count and free-text status from the caller go into the upsert command
                // unchanged.
                var command = _downloadStatusProvider.CreateUpsertDownloadStatusCommand(correlationId, _appConfig.TerminalInformation.LocationGuid,
                    _appConfig.TerminalInformation.TerminalNumber, retryCount, downloadStatusString, versionDownloaded, _appConfig.SystemId);
                await _upgradeWebServiceQueuedNotificationService.EnqueueNotificationAsync(correlationId, command.Url, command.Payload,
                    command.SystemId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "ReportDownloadStatusAsync failed. CorrelationId: {CorrelationId}", correlationId);
            }
        }

        /// <summary>
        /// Same upsert as ReportDownloadStatusAsync, with the retry count fixed at 1 and the status
        /// text fixed at "Download finished".
        /// </summary>
        public async Task ReportDownloadStatusCompleteAsync(Guid correlationId, string versionDownloaded)
        {
            try
            {
                if (!IsDownloadStatusProviderInitialized || !IsUpgradeWebServiceQueuedNotificationServiceInitialized)
                {
                    _logger.LogDebug("ReportDownloadStatusAsync skipped. CorrelationId: {CorrelationId}", correlationId);
                    return;
                }

                var command = _downloadStatusProvider.CreateUpsertDownloadStatusCommand(correlationId,
                    _appConfig.TerminalInformation.LocationGuid,  _appConfig.TerminalInformation.TerminalNumber, 1, "Download finished", versionDownloaded, _appConfig.SystemId);
                await _upgradeWebServiceQueuedNotificationService.EnqueueNotificationAsync(correlationId, command.Url, command.Payload,
                    command.SystemId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "ReportDownloadStatusAsync failed. CorrelationId: {CorrelationId}", correlationId);
            }
        }

        /// <summary>
        /// Queues the same maintenance status upsert that initialization sends, under the caller's
        /// correlation id, so it can be called again to refresh that record.
        /// </summary>
        public async Task ReportWindowsServiceStatusAsync(Guid correlationId)
        {
            try
            {
                if (!IsMaintenanceServiceStatusProviderInitialized || !IsUpgradeWebServiceQueuedNotificationServiceInitialized)
                {
                    _logger.LogDebug("ReportWindowsServiceStatusAsync skipped. CorrelationId: {CorrelationId}", correlationId);
                    return;
                }

                // Terminal type is converted to the upgrade service's enum before it goes into the
                // command.
                var command = _maintenanceServiceStatusProvider.CreateUpsertMaintenanceServiceStatusCommand(
                    correlationId, _appConfig.TerminalInformation.LocationGuid,
                    _appConfig.TerminalInformation.TerminalNumber, _appConfig.HeartbeatFrequencyInSeconds, _appConfig.TerminalInformation.Version,
                    _bmsVersion, _appConfig.SystemId, _appConfig.TerminalInformation.TerminalName, _appConfig.TerminalInformation.TerminalType.ToUpgradeServiceTerminalType(),
                    _appConfig.GroupId);
                await _upgradeWebServiceQueuedNotificationService.EnqueueNotificationAsync(correlationId, command.Url, command.Payload,
                    command.SystemId).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                _logger.LogError(e, "ReportWindowsServiceStatusAsync failed. CorrelationId: {CorrelationId}", correlationId);
            }
        }
    }
}
