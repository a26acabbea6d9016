/*
 * Starts the maintenance service process: it builds an event-log logger factory whose level comes
 * from app settings, backs up the app config once per version, registers every component in a
 * dependency-injection container, wires the interprocess service host, migrates the database
 * schema and then runs the MaintenanceService. Run drives the whole sequence. It assigns
 * _serviceProvider, which ConfigureServiceHost and a deferred lambda inside ConfigureServices both
 * read. The collection must therefore be filled before the provider is built, and the provider
 * built before the host is configured. A config that fails to parse while it is read leads to
 * restoring the version-specific backup copy instead of crashing.
 */
using WebUtility = Syrator.Maintenance.WindowsService.Utilities.WebUtility;
using ServiceType = Pos.InterprocessCommunication.Services.ServiceType;
using ConfigurationBuilder = Microsoft.Extensions.Configuration.ConfigurationBuilder;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Threading;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.InterprocessCommunication;
using Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.Persistence;
using Syrator.Maintenance.WindowsService.SecurityToken;
using Syrator.Maintenance.WindowsService.Services;
using Syrator.Maintenance.WindowsService.Utilities;
using Syrator.Maintenance.WindowsService.Validators;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.EventLog;
using Newtonsoft.Json;
using Pos.InStore.Maintenance.WindowsService;
using Pos.InStore.Maintenance.WindowsService.Configurations;
using Pos.InStore.Maintenance.WindowsService.Persistence;
using Pos.InStore.Maintenance.WindowsService.Utilities;
using Pos.InterprocessCommunication.Services;
using ServiceCollectionExtensions = Syrator.Maintenance.WindowsService.ServiceCollectionExtensions;

namespace Syrator.Maintenance.WindowsService
{
    /// <summary>
    /// Owns the container and the MaintenanceService it resolves, and releases both in Dispose.
    /// </summary>
    public class Bootstrapper : IDisposable
    {
        /// <summary>
        /// Set as a side effect of CreateLoggerFactory and read by WindowsEventLogFilter on every
        /// log call.
        /// </summary>
        private LogLevel _logLevel;
        /// <summary>
        /// Null until Run builds it; the error-reporting lambda registered in ConfigureServices
        /// reads it only when invoked.
        /// </summary>
        private Microsoft.Extensions.DependencyInjection.ServiceProvider _serviceProvider;
        private MaintenanceService _maintenanceService;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<Bootstrapper> _logger;
        /// <summary>
        /// Null when the entry assembly cannot be found, in which case backup file names contain an
        /// empty version segment.
        /// </summary>
        private readonly string _bmsVersion;

        /// <summary>
        /// Startup durations above this many milliseconds are logged as a warning rather than as
        /// information.
        /// </summary>
        private const int WarningElapsedMilliseconds = 10 * 1000; // 10 seconds.

        /// <summary>
        /// Order matters: GetBMSVersion logs through _logger, so the factory and logger must exist
        /// before it runs.
        /// </summary>
        public Bootstrapper()
        {
            _loggerFactory = CreateLoggerFactory();
            _logger = _loggerFactory.CreateLogger<Bootstrapper>();
            _bmsVersion = GetBMSVersion();
        }

        /// <summary>
        /// Must run after Run assigns _serviceProvider, because both the host and the instance
        /// provider are resolved from it.
        /// </summary>
        private void ConfigureServiceHost()
        {
            // Resolves the singleton registered with the InStoreWindowsService type, so the
            // behaviors added here apply to the host instance the rest of the container sees.
            var serviceHostBase = (ServiceHostBase)_serviceProvider.GetService<InterprocessServiceHost<InterprocessTransmitterAndReceiver>>();
            var interprocessServiceInstanceProvider = _serviceProvider.GetRequiredService<InterprocessServiceInstanceProvider>();

            // Behaviors is keyed by type and rejects a second ServiceDebugBehavior, so any
            // existing one is removed before adding the one that includes exception details in
            // faults.
            serviceHostBase.Description.Behaviors.Remove(typeof(ServiceDebugBehavior));
            serviceHostBase.Description.Behaviors.Add(new ServiceDebugBehavior { IncludeExceptionDetailInFaults = true });
            // The instance provider is attached as a behavior so the host obtains its service
            // instances through the container.
            serviceHostBase.Description.Behaviors.Add(interprocessServiceInstanceProvider);
        }

        /// <summary>
        /// Fills the collection in place; Run builds the provider from it right afterwards.
        /// </summary>
        private void ConfigureServices(IServiceCollection services)
        {
            // Only ConfigurationErrorsException is caught here; I/O or JSON errors outside the
            // filtered inner catch propagate to the general catch in Run.
            try
            {
                // The parsed object serves only as a validity check; the settings themselves are
                // read through the IConfiguration built below.
                TransientBmsSettings appConfig = null;
                try
                {
                    // A missing file raises FileNotFoundException, which the filter below turns
                    // into a fresh empty file.
                    using (var file = File.OpenText(AppConfigurationManager.JsonConfigPath))
                    {
                        appConfig = new JsonSerializer().Deserialize<TransientBmsSettings>(new JsonTextReader(file));
                    }
                }
                catch (Exception e) when (e is FormatException || e is FileNotFoundException || e is JsonReaderException || e is JsonSerializationException)
                {
                    _logger.LogError(e, $"Unable to read {AppConfigurationManager.JsonConfigPath}, re-creating the file.");
                    RecreateJSONFile(AppConfigurationManager.JsonConfigPath);
                }

                // Deserializing an empty file or a literal null yields null without throwing, and
                // the file is rewritten as an empty object as well.
                if (appConfig == null)
                {
                    _logger.LogCritical($"Critical error, unable to parse JSON: {AppConfigurationManager.JsonConfigPath}, re-creating the file.");
                    RecreateJSONFile(AppConfigurationManager.JsonConfigPath);
                }

                // Built after any recreation, so the file holds at least "{}"; reloadOnChange lets
                // later edits flow into the configuration without a restart.
                IConfiguration jsonAppconfig = new ConfigurationBuilder().AddJsonFile(path: AppConfigurationManager.JsonConfigPath, optional: true, reloadOnChange: true)
                                                                .Build();

                services.AddSingleton(jsonAppconfig);

                // The factory lambda resolves IErrorReportingService lazily from _serviceProvider,
                // which is assigned only after this method returns; calling it earlier would find
                // the field null.
                services.AddBmsLogging(() => _serviceProvider.GetService<IErrorReportingService>(), _bmsVersion, jsonAppconfig);

                services.AddSingleton<MaintenanceService>();
                services.AddSingleton<IPatchRepository, PatchRepository>();
                services.AddTransient<ITimeSynchronizationService, TimeSynchronizationService>();
                services.AddSingleton(typeof(ILoggerWrapper<>), typeof(LoggerWrapper<>));
                // A factory is used because the host's constructor takes a ServiceType value the
                // container cannot supply.
                services.AddSingleton(typeof(InterprocessServiceHost<InterprocessTransmitterAndReceiver>), s => new InterprocessServiceHost<InterprocessTransmitterAndReceiver>(ServiceType.InStoreWindowsService));
                services.AddSingleton<IUnresponsiveProcessManager, UnresponsiveProcessManager>();
                services.AddSingleton<IServiceStatusMonitor, ServiceStatusMonitor>();
                services.AddSingleton<IDownloadOrchestrator, DownloadOrchestrator>();
                services.AddScoped<IFileValidator, FileValidator>();
                services.AddSingleton<IAppConfig, AppConfigurationManager>();
                services.AddScoped<IFileSystem, FileSystemWrapper>();
                services.AddScoped<IMessageValidator, MessageValidator>();
                // DownloadService is registered once as a concrete singleton and the next two
                // lines forward to it, so both interfaces receive the same instance; separate
                // AddSingleton<I, T> registrations would each create their own.
                services.AddSingleton<DownloadService>();
                services.AddSingleton<IDownloadService>(x => x.GetRequiredService<DownloadService>());
                services.AddSingleton<IHandleAsync<DownloadRequestedEventArgs>>(x => x.GetRequiredService<DownloadService>());
                // ActivatorUtilities fills the remaining constructor parameters from the container
                // and passes _bmsVersion as the extra string argument.
                services.AddSingleton<IUpgradeWebServiceClient>(x => ActivatorUtilities.CreateInstance<UpgradeWebServiceClient>(x, _bmsVersion));
                services.AddSingleton<IDownloadCheckService, DownloadCheckService>();
                // Same forwarding pattern as DownloadService: one InstallationService instance
                // backs both its service interface and its download-event handler.
                services.AddSingleton<InstallationService>();
                services.AddSingleton<IInstallationService>(x => x.GetRequiredService<InstallationService>());
                services.AddSingleton<IHandle<DownloadEventArgs>>(x => x.GetRequiredService<InstallationService>());
                services.AddSingleton<ITerminalMonitoringService, TerminalMonitoringService>();
                services.AddScoped<IInterprocessController, InterprocessController>();
                services.AddTransient<INativeMethods, NativeMethods>();
                // The base directory is passed explicitly to the constructor; the other
                // dependencies are resolved from the container on every request, since this
                // registration is transient.
                services.AddTransient<ILaunchAsCurrentUser, TerminalLauncher>(x => ActivatorUtilities.CreateInstance<TerminalLauncher>(x, AppDomain.CurrentDomain.BaseDirectory));
                // One ProcessManager instance answers all three process interfaces below.
                services.AddSingleton<ProcessManager>();
                services.AddSingleton<IGetProcess>(serviceProvider => serviceProvider.GetRequiredService<ProcessManager>());
                services.AddSingleton<IStartProcess>(serviceProvider => serviceProvider.GetRequiredService<ProcessManager>());
                services.AddSingleton<IKillProcesses>(serviceProvider => serviceProvider.GetRequiredService<ProcessManager>());
                services.AddSingleton<IInterprocessMessageQueue, InterprocessMessageQueue>();
                services.AddSingleton<IInterprocessMessageRouter, InterprocessMessageRouter>();
                services.AddSingleton<IInterprocessService, InterprocessTransmitterAndReceiver>();
                services.AddSingleton<InterprocessServiceInstanceProvider>();
                services.AddSingleton<IMemoryCache, MemoryCache>();
                services.AddSingleton<IProxyHttpClientFactory, ProxyHttpClientFactory>();
                services.AddTransient<IDownloadFileWithResumeTaskFactory, DownloadFileWithResumeTaskFactory>();
                services.AddScoped<IAccessKeyLocalStorageProvider, AccessKeyLocalStorageProvider>();
                services.AddScoped<IHmacRequestSignerProvider, HmacRequestSignerProvider>();
                services.AddScoped<IInStoreFrontEndServiceClientProvider, InStoreFrontEndServiceClientProvider>();
                services.AddScoped<ISecurityTokenProviderProvider, SecurityTokenProviderProvider>();
                services.AddTransient<IVersionUtility, VersionUtility>();
                services.AddSingleton<IFileUtility, FileUtility>();
                // This instance is created immediately at registration and shared by every
                // consumer that asks for HttpClient.
                services.AddSingleton<HttpClient>(new HttpClient());
                services.AddTransient<IWebUtility, WebUtility>();
                // The queue path is the application base directory plus a fixed folder name.
                services.AddSingleton<IPersistentQueueFactory>(s => new PersistentQueueFactory(AppDomain.CurrentDomain.BaseDirectory + @"\BmsNotificationsQueue"));
                services.AddSingleton(typeof(INotifier<>), typeof(Notifier<>));

                // Registered separately from DownloadService's handler, so DownloadStatusReporter
                // handles DownloadEventArgs asynchronously.
                services.AddSingleton<IHandleAsync<DownloadEventArgs>, DownloadStatusReporter>();
                services.AddScoped<ISystemClock, SystemClock>();
                services.AddTransient<IHeartbeatServiceFactory, HeartbeatServiceFactory>();

                // Each extension returns the collection, which allows the three remaining
                // registration groups to be chained.
                services.AddPersistence()
                        .AddServiceConfiguration()
                        .AddInStoreLogShipping();
            }
            catch (ConfigurationErrorsException)
            {
                // If app.config is corrupted (e.g. truncated due to power outage),
                // restore from backup.
                RestoreAppConfigFromBackup();
            }
        }

        /// <summary>
        /// Besides building the factory, this stores the configured level in _logLevel, which the
        /// filter delegate compares against for each entry.
        /// </summary>
        private ILoggerFactory CreateLoggerFactory()
        {
            _logLevel = GetLogLevel();

            // Create new logger factory
            var loggerFactory = new LoggerFactory();

            // Configure for Windows event log
            loggerFactory.AddProvider(new EventLogLoggerProvider(new EventLogSettings
            {
                LogName = "Syrator",
                SourceName = "Syrator Maintenance Service",
                Filter = WindowsEventLogFilter
            }));
            // Only the event-log provider is added, so before the container exists, log output
            // goes only to the Windows event log.
            return loggerFactory;
        }

        /// <summary>
        /// Returns Information for a missing, unparsable or unreadable LogLevel setting; for
        /// example "Warning" parses to Warning, while "Verbose" falls back to Information.
        /// </summary>
        private LogLevel GetLogLevel()
        {
            var logLevelCode = LogLevel.Information;

            try
            {
                // Reading AppSettings is the first config access, so a malformed app.config
                // surfaces here as a ConfigurationException.
                var appSetting = ConfigurationManager.AppSettings["LogLevel"];
                if (appSetting == null || !Enum.TryParse(appSetting, out logLevelCode))
                {
                    // A failed TryParse leaves the out value at the enum's default (Trace), so the
                    // fallback is reassigned explicitly.
                    logLevelCode = LogLevel.Information;
                }
            }
            catch (ConfigurationException)
            {
                // If app.config is corrupted (e.g. truncated due to power outage),
                // restore from backup.
                RestoreAppConfigFromBackup();
            }

            // After a restore, the initial Information value is what gets returned.
            return logLevelCode;
        }

        private string GetBMSVersion()
        {
            var entryAssebmly = Assembly.GetEntryAssembly();

            if (entryAssebmly == null)
            {
                _logger.LogError($"Unable to determine bms version: unable to get entry assembly");
            }

            return entryAssebmly?.GetName().Version.ToString();
        }

        /// <summary>
        /// Bootstrapper run
        /// </summary>
        /// <param name="args"></param>
        public void Run(string[] args)
        {
            // Measures cumulative startup time so each stage's log line shows how far
            // bootstrapping has progressed.
            var stopwatch = Stopwatch.StartNew();

            // Backup when may be new configuration
            BackupAppConfig(false);

            // The factory still has only its event-log provider; container-registered logging is
            // added later, in ConfigureServices.
            ILogger<Bootstrapper> logger = _loggerFactory.CreateLogger<Bootstrapper>();

            try
            {
                // The value is discarded; reading it forces the config to load so that a corrupt
                // file throws now and reaches the ConfigurationException catch below.
                _ = ConfigurationManager.AppSettings["TerminalType"];

                logger.LogInformation("Syrator Maintenance Service starting up, version " + _bmsVersion);

                logger.LogInformation($"Bootstrapper: Completed configuration backup copy at {stopwatch.ElapsedMilliseconds:N0} ms.");

                // Runs before the container is built, so connection and thread limits are in place
                // before any service makes requests.
                ConfigurePerformance();

                var servicerCollection = new ServiceCollection();

                // Configure services - add services & configurations to DI container
                ConfigureServices(servicerCollection);

                // Assigned to the field because the deferred lambdas and ConfigureServiceHost both
                // read it from there.
                _serviceProvider = servicerCollection.BuildServiceProvider();

                logger.LogInformation($"Bootstrapper: Completed service provider configuration at {stopwatch.ElapsedMilliseconds:N0} ms.");

                ConfigureServiceHost();

                logger.LogInformation($"Bootstrapper: Completed service host configuration at {stopwatch.ElapsedMilliseconds:N0} ms.");

                // Blocks synchronously until the schema is current, so no service object is
                // created against an outdated database.
                var schemaMigrator = _serviceProvider.GetRequiredService<ISchemaMigrator>();
                schemaMigrator.EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();

                logger.LogInformation($"Bootstrapper: Completed schema migration check at {stopwatch.ElapsedMilliseconds:N0} ms.");

                // MaintenanceService is a singleton, so this resolves the same instance that
                // Dispose later releases.
                _maintenanceService = _serviceProvider.GetService<MaintenanceService>();

                logger.LogInformation($"Bootstrapper: Completed creating Maintenance service object at {stopwatch.ElapsedMilliseconds:N0} ms.");

                // For example, a startup taking 12,345 ms exceeds the 10,000 ms threshold and is
                // logged as a warning.
                if (stopwatch.ElapsedMilliseconds > WarningElapsedMilliseconds)
                {
                    logger.LogWarning($"Bootstrapper: Finished Bootstrap.Run in {stopwatch.ElapsedMilliseconds:N0} ms, above warning threshold of {WarningElapsedMilliseconds:N0} ms");
                }
                else
                {
                    logger.LogInformation($"Bootstrapper: Finished Bootstrap.Run in {stopwatch.ElapsedMilliseconds:N0} ms");
                }

                // If run from Visual Studio, run as console-mode service
                // otherwise, run as native Windows service
                // Mono reports every process as non-interactive, so under Mono the console mode is
                // taken as well.
                if (Environment.UserInteractive || Type.GetType("Mono.Runtime") != null)
                {
                    // In console mode the service runs inside this process without going through
                    // the service control manager.
                    _maintenanceService.RunAsConsole(args);
                }
                else
                {
                    // Blocks until the service stops, so the following log line reports the total
                    // running time.
                    ServiceBase.Run(_maintenanceService);
                }

                // Elapsed minutes are formatted with no decimals, so a 90-second run is logged as
                // 2 minutes.
                logger.LogInformation($"BMS stopped after {stopwatch.Elapsed.TotalMinutes:N0} minutes.");
            }
            catch (ConfigurationException)
            {
                // If app.config is corrupted (e.g. truncated due to power outage),
                // restore from backup.
                RestoreAppConfigFromBackup();
            }
            catch (Exception e)
            {
                // Any other startup failure is logged as critical and swallowed, so Run returns
                // normally.
                logger.LogCritical(e, "Maintenance Service startup error in Run");
            }
        }

        /// <summary>
        /// Math.Max(5, 2) is always 5, which becomes the default concurrent-connection limit per
        /// endpoint.
        /// </summary>
        private void ConfigurePerformance()
        {
            ServicePointManager.DefaultConnectionLimit = Math.Max(5, 2);

            ThreadPool.GetMinThreads(out var currentMinWorkerThreads, out var currentMinCompletionPortThreads);

            // Raises the thread pool's minimum worker and I/O threads to at least 4 without
            // lowering a higher existing minimum.
            ThreadPool.SetMinThreads(Math.Max(4, currentMinWorkerThreads), Math.Max(4, currentMinCompletionPortThreads));
        }

        /// <summary>
        /// Stops server and disposes of resources
        /// </summary>
        public void Dispose()
        {
            this._maintenanceService?.Dispose();
            this._serviceProvider?.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// May be called while the constructor is still building the logger factory, which is why
        /// logging goes through _logger?.
        /// </summary>
        private void RestoreAppConfigFromBackup()
        {
            try
            {
                // The restore source is "<assembly>.config.<version>.backup", and the file is only copied
                // over the current config when that backup exists.
                string appConfigFilePath = Assembly.GetExecutingAssembly().Location + ".config";
                string appAfterChangesDirectory = appConfigFilePath + "." + GetBMSVersion() + ".backup";

                if (File.Exists(appAfterChangesDirectory))
                {
                    // Overwrites the live config with the backup; a missing backup leaves the
                    // current file untouched.
                    File.Copy(appAfterChangesDirectory, appConfigFilePath, true);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so the caller continues with whatever config is on
                // disk.
                _logger?.LogCritical(e, "AppConfig could not be restored from backup");
            }
        }

        /// <summary>
        /// Copy the current app.config to a backup file for the current version
        /// if no such backup exists yet
        /// </summary>
        /// <param name="forceSave">Overwrite an existing backup</param>
        private void BackupAppConfig(bool forceSave)
        {
            try
            {
                string appConfigFilePath = Assembly.GetExecutingAssembly().Location + ".config";
                string appAfterChangesDirectory = appConfigFilePath + "." + GetBMSVersion() + ".backup";

                // Without forceSave, only the first start of each version captures its config;
                // later starts keep that snapshot.
                if (File.Exists(appAfterChangesDirectory) && forceSave == false)
                {
                    return;
                }

                FileCopy(appConfigFilePath, appAfterChangesDirectory);
            }
            catch (Exception e)
            {
                _logger?.LogCritical(e, "Failed to create backup for AppConfig");
            }
        }

        /// <summary>
        /// Copies by hand rather than with File.Copy so the destination can be opened with
        /// ReadWrite sharing and flushed to disk before returning.
        /// </summary>
        private void FileCopy(string sourceFilePath, string destFilePath)
        {
            // The buffer is 51,200 bytes, so a 120 KB file takes three reads.
            int bufferSize = 1024 * 50;

            try
            {
                using (FileStream fileStream = new FileStream(destFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (FileStream sourceStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
                    {
                        // Setting the length first trims leftover bytes when an existing backup is
                        // longer than the source.
                        fileStream.SetLength(sourceStream.Length);

                        int bytesRead = -1;
                        byte[] bytes = new byte[bufferSize];

                        while ((bytesRead = sourceStream.Read(bytes, 0, bufferSize)) > 0)
                        {
                            fileStream.Write(bytes, 0, bytesRead);
                        }

                        // Flushing with true pushes the data through to the disk, not only the OS
                        // cache, so the backup survives a sudden power loss.
                        fileStream.Flush(true);
                        fileStream.Close();
                        sourceStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Copy errors are logged and not rethrown, so BackupAppConfig's own catch never
                // sees them.
                _logger?.LogCritical(e, $"Failed to copy from {sourceFilePath} to {destFilePath}");
            }
        }

        /// <summary>
        /// Writes an empty JSON object so both the deserializer and the configuration builder read
        /// a valid document; I/O errors propagate to the caller.
        /// </summary>
        private void RecreateJSONFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            File.WriteAllText(path, "{}");
        }

        /// <summary>
        /// The source argument is ignored; with _logLevel set to Warning, Information entries are
        /// dropped while Warning, Error and Critical pass.
        /// </summary>
        private bool WindowsEventLogFilter(string source, LogLevel logLevel)
            => logLevel >= _logLevel;

    }
}
