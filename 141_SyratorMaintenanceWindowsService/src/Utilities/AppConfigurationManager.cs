/*
 * Loads the service's settings when constructed. Intervals and directories come from the
 * AppSettings section with built-in fallbacks, and service URLs and terminal identity come from
 * the JSON configuration. After that, each valid terminal status message from the router builds a
 * TerminalInformation and a ServiceDetails. Changes to either are written back into
 * appsettings.json under a static lock and announced through the changed events. The terminal
 * update runs first, and when it reports a location change, ServiceDetailsChanged is raised even
 * if the URLs are unchanged. Dispose unsubscribes from the router.
 */
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Extensions.Logging.Legacy;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Models;
using global::Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InStore.Maintenance.WindowsService.Configurations;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// The App settings manager.
    /// </summary>
    public class AppConfigurationManager : IAppConfig, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one lock around the read-modify-write of
        /// appsettings.json.
        /// </summary>
        private static readonly object _lockObject = new object();

#pragma warning disable CA2211
        /// <summary>
        /// Built once from the entry assembly's folder. The update methods below rebuild the same
        /// path themselves instead of reading this field.
        /// </summary>
        public static string JsonConfigPath = GetApplicationDirectory() + @"\appsettings.json";
#pragma warning restore CA2211

        /// <summary>
        /// Not readonly because Dispose sets it to null after unsubscribing, which also makes a
        /// second Dispose skip the unsubscribe.
        /// </summary>
        private IInterprocessMessageRouter _interprocessMessageRouter;
        private readonly ILogger<AppConfigurationManager> _logger;
        private readonly IMessageValidator _messageValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigurationManager"/> class.
        /// </summary>
        public AppConfigurationManager(IInterprocessMessageRouter interprocessMessageRouter, IMessageValidator messageValidator, ILogger<AppConfigurationManager> logger, IConfiguration jsonConfig)
        {
            _interprocessMessageRouter = interprocessMessageRouter ?? throw new ArgumentNullException(nameof(interprocessMessageRouter));
            _messageValidator = messageValidator ?? throw new ArgumentNullException(nameof(messageValidator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            JsonConfig = jsonConfig ?? throw new ArgumentNullException(nameof(jsonConfig));

            // A missing or non-numeric value yields 21600 seconds, which is six hours.
            BmsVersionCheckFrequencyInSeconds = TryGetIntegerSetting(ConfigSettings.BmsVersionCheckFrequencyInSeconds, 21600);
            // The fallback applies only when the key is absent; an empty string in the config is
            // kept as is.
            DefaultInstallDirectory = ConfigurationManager.AppSettings[ConfigSettings.DefaultInstallDirectory] ?? PosPaths.InstallPath;

            HeartbeatFrequencyInSeconds = TryGetIntegerSetting(ConfigSettings.HeartbeatFrequencyInSeconds, 300);
            VersionCheckFrequencyInSeconds = TryGetIntegerSetting(ConfigSettings.VersionCheckFrequencyInSeconds, 300);

            LogFileUploadingIntervalSeconds = TryGetIntegerSetting(ConfigSettings.LogFileUploadingIntervalSeconds, 30);
            LogFolderMonitoringIntervalSeconds = TryGetIntegerSetting(ConfigSettings.LogFolderMonitoringIntervalSeconds, 3600);

            DefaultUpgradeDirectory = ConfigurationManager.AppSettings[ConfigSettings.DefaultUpgradeDirectory] ?? Path.Combine(PosPaths.InstallPath, PosPaths.Upgrade);
            DefaultPatchDirectory = ConfigurationManager.AppSettings[ConfigSettings.DefaultPatchDirectory] ?? Path.Combine(GetApplicationDirectory(), PosPaths.Patches);
            DefaultPatchNetFinalDirectory = ConfigurationManager.AppSettings[ConfigSettings.DefaultPatchNetFinalDirectory] ?? Path.Combine(GetApplicationDirectory(), PosPaths.Patches, PosPaths.PatchesNetFinal);
            DefaultMsiExtractionDirectory = ConfigurationManager.AppSettings[ConfigSettings.DefaultMsiExtractionDirectory] ?? Path.Combine(GetApplicationDirectory(), PosPaths.MsiExtraction);

            SqliteConnectionString = ConfigurationManager.AppSettings[ConfigSettings.SqliteConnectionString] ?? $"Data Source=|AppFolder|{PosPaths.SqliteDatabaseName};Version=3;Pooling=True;Max Pool Size=100;";

            // A missing section gives null, so the path base falls back to "logs\\BMS".
            var loggingConfig = (LoggingConfiguration)ConfigurationManager.GetSection(Syrator.Extensions.Logging.Legacy.Constants.DefaultConfigurationSectionName);
            // With the fallback "logs\\BMS", this resolves to the "logs" folder under the
            // application directory.
            BMSLogPath = GetLogFileFolderPath(loggingConfig?.PathAndFileNameBase ?? "logs\\BMS");

            // Either can be null when the JSON values are missing or fail to parse. It stays null
            // until a valid status message fills it in.
            ServiceDetails = this.GetServiceDetails();
            TerminalInformation = this.GetTerminalInformation();

            // Subscribed last, so a message handled here sees the details loaded above.
            _interprocessMessageRouter.TerminalStatusMessageReceived += this.OnTerminalStatusMessageReceived;
        }

        /// <summary>
        /// Holds only the folder part of the logging path base, without the file name base.
        /// </summary>
        public string BMSLogPath { get; private set; }

        /// <summary>
        /// Gets the BMS version check frequency in seconds.
        /// </summary>
        /// <value>
        /// The BMS version check frequency in seconds.
        /// </value>
        public int BmsVersionCheckFrequencyInSeconds { get; }

        /// <summary>
        /// Gets the default installation directory for BMS.
        /// </summary>
        /// <value>
        /// The default installation directory.
        /// </value>
        public string DefaultInstallDirectory { get; }

        /// <summary>
        /// Gets the default upgrade directory for BMS.
        /// </summary>
        public string DefaultUpgradeDirectory { get; }

        /// <summary>
        /// Gets the default Patch Directory for BMS.
        /// </summary>
        public string DefaultPatchDirectory { get; }

        /// <summary>
        /// Gets the default MSI extraction directory.
        /// </summary>
        public string DefaultMsiExtractionDirectory { get; }

        /// <summary>
        /// Gets the default patch NetFinal directory.
        /// </summary>
        public string DefaultPatchNetFinalDirectory { get; }

        /// <summary>
        /// Gets the heartbeat frequency in seconds.
        /// </summary>
        /// <value>
        /// The heartbeat frequency in seconds.
        /// </value>
        public int HeartbeatFrequencyInSeconds { get; }

        /// <summary>
        /// Gets or sets the system identifier returned from BBS.
        /// </summary>
        /// <value>
        /// The system identifier.
        /// </value>
        public string SystemId { get; set; }

        /// <summary>
        /// Gets or sets the upgrade group identifier returned from BBS.
        /// </summary>
        /// <value>
        /// The upgrade group identifier.
        /// </value>
        public Guid GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use proxy for download].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use proxy for download]; otherwise, <c>false</c>.
        /// </value>
        public bool UseProxyForDownload { get; set; }

        /// <summary>
        /// Gets a value indicating whether terminal and service information is known.
        /// </summary>
        public bool IsTerminalAndServiceInformationPopulated => this.TerminalInformation != null && this.ServiceDetails != null;

        /// <summary>
        /// Gets the version check frequency in seconds.
        /// </summary>
        public int VersionCheckFrequencyInSeconds { get; }

        /// <summary>
        /// Gets the log file uploading frequency in seconds.
        /// </summary>
        public int LogFileUploadingIntervalSeconds { get; }

        /// <summary>
        /// Gets the log folder monitoring interval.
        /// </summary>
        public int LogFolderMonitoringIntervalSeconds { get; }

        /// <summary>
        /// Gets the BMS Sqlite database's connection string.
        /// </summary>
        public string SqliteConnectionString { get; }

        /// <summary>
        /// Gets the service details.
        /// </summary>
        public ServiceDetails ServiceDetails { get; private set; }

        /// <inheritdoc/>
        public event EventHandler<EventArgs> ServiceDetailsChanged;

        /// <summary>
        /// Gets the terminal information.
        /// </summary>
        public TerminalInformation TerminalInformation { get; private set; }

        /// <inheritdoc/>
        public event EventHandler<EventArgs> TerminalInformationChanged;

        /// <inheritdoc/>
        public event EventHandler<EventArgs> TerminalSoftwareVersionChanged;

        /// <summary>
        /// Read only by the loaders called in the constructor, so assigning a new configuration
        /// later does not reload the details.
        /// </summary>
        public IConfiguration JsonConfig { get; set; }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed cleanup exists here, so the finalizer path with disposing false does
            // nothing.
            if (!disposing)
            {
                return;
            }

            if (this._interprocessMessageRouter != null)
            {
                // Unsubscribing stops the router from keeping this instance alive and from calling
                // the handler after disposal.
                this._interprocessMessageRouter.TerminalStatusMessageReceived -= this.OnTerminalStatusMessageReceived;
                this._interprocessMessageRouter = null;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            this._logger.LogInformation("AppConfigurationManager has been disposed.");
        }

        /// <summary>
        /// Returns the folder part of a log path base. A rooted "C:\\logs\\BMS" gives "C:\\logs". A
        /// relative "logs\\BMS" splits into "logs" and "BMS", drops the last segment, and gives the
        /// application directory plus "logs". A single segment such as "BMS" leaves an empty
        /// relative path, which yields the application directory itself.
        /// </summary>
        private string GetLogFileFolderPath(string pathAndFileNameBase)
        {
            // An empty base yields an empty folder path.
            if (!pathAndFileNameBase.Any())
            {
                return string.Empty;
            }

            if (Path.IsPathRooted(pathAndFileNameBase))
            {
                return Directory.GetParent(pathAndFileNameBase).FullName;
            }

            // Splits only on the platform directory separator, so segments joined by the other
            // slash stay together as one piece.
            string[] pathSegments = pathAndFileNameBase.Split(Path.DirectorySeparatorChar);
            string relativePath = Path.Combine(pathSegments.Take(pathSegments.Length - 1).ToArray());
            return Path.Combine(GetApplicationDirectory(), relativePath);
        }

        public static string GetApplicationDirectory()
        {
            // Uses the entry assembly's file location, not the process's current directory.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Handles Terminal Status messages from POS applications.
        /// Will only process incoming messages that pass the message validators defined criteria.
        /// </summary>
        /// <param name="sender">The object that sent the message.</param>
        /// <param name="terminalStatusMessageEventArgs">A <see cref="TerminalStatusMessage"/>.</param>
        private void OnTerminalStatusMessageReceived(object sender, TerminalStatusMessageEventArgs terminalStatusMessageEventArgs)
        {
            var message = terminalStatusMessageEventArgs.Message;

            // Messages that fail validation are dropped with no state change and no event.
            if (!this._messageValidator.IsValidTerminalStatusMessage(message))
            {
                return;
            }

            // A null terminal name becomes empty, matching how the JSON loader coalesces it. This
            // keeps a missing name from counting as a change.
            var terminalInformation = new TerminalInformation(message.TerminalId, (int)message.TerminalNumber, message.TerminalDescription, message.LocationId, message.Version, message.TerminalLogFileFolder, message.TerminalName ?? string.Empty, message.BmsPerformSelfUpgrade);
            // The flag is true only when the location GUID moved to a non-empty value, not
            // whenever the terminal information changed.
            bool hasTerminalInformationChanged = this.TryUpdateTerminalInformation(terminalInformation);

            var serviceDetails = new ServiceDetails(message.UpgradeServiceUrl, message.IsfsUrl);
            // Validity is computed here and passed in, so the URLs are persisted only when they
            // pass the validator.
            bool isValidServiceDetails = this._messageValidator.IsValidServiceDetails(serviceDetails);

            _ = this.TryUpdateServiceDetails(serviceDetails, isValidServiceDetails, hasTerminalInformationChanged);
        }

        /// <summary>
        /// Missing, empty or non-integer values fall back to defaultValue. Negative or zero numbers
        /// are returned unchanged.
        /// </summary>
        public int TryGetIntegerSetting(string setting, int defaultValue)
        {
            if (!int.TryParse(ConfigurationManager.AppSettings[setting], out int result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Reads the "LogLevel" AppSettings key with a case-sensitive enum parse, so "warning"
        /// falls back to Information. A numeric string parses to its enum value.
        /// </summary>
        public LogLevel GetLogLevel()
        {
            try
            {
                var logLevel = LogLevel.Information;
                var logLevelOverride = ConfigurationManager.AppSettings["LogLevel"];
                if (logLevelOverride != null)
                {
                    if (!Enum.TryParse(logLevelOverride, out logLevel))
                    {
                        logLevel = LogLevel.Information;
                    }
                }

                return logLevel;
            } catch (Exception)
            {
                // Any exception from reading the configuration also yields Information.
                return LogLevel.Information;
            }
        }

        private ServiceDetails GetServiceDetails()
        {
            // Both URLs must be absolute. If either is missing or relative, this returns null.
            if (Uri.TryCreate(JsonConfig[nameof(Constants.ConfigFileKeys.IsfsUrl)], UriKind.Absolute, out var isfsUrl) && Uri.TryCreate(JsonConfig[nameof(Constants.ConfigFileKeys.UpgradeServiceUrl)], UriKind.Absolute, out var upgradeServiceUrl))
            {
                return new ServiceDetails(upgradeServiceUrl, isfsUrl);
            }

            return null;
        }

        private TerminalInformation GetTerminalInformation()
        {
            var terminalIdString = this.JsonConfig[nameof(Constants.ConfigFileKeys.TerminalId)];
            var bmsPerformSelfUpgradeString = this.JsonConfig[nameof(Constants.ConfigFileKeys.BmsPerformSelfUpgrade)];
            var terminalLogFileFolderString = this.JsonConfig["TerminalLogfileFolder"];
            var terminalNumberString = this.JsonConfig[nameof(Constants.ConfigFileKeys.TerminalNumber)];
            var terminalTypeString = this.JsonConfig[nameof(Constants.ConfigFileKeys.TerminalType)];
            var terminalNameString = this.JsonConfig[nameof(Constants.ConfigFileKeys.TerminalName)];
            var terminalLocationString = this.JsonConfig[nameof(Constants.ConfigFileKeys.LocationId)];
            var terminalVersionString = this.JsonConfig[nameof(Constants.ConfigFileKeys.Version)];

            bool isParsedNumber = int.TryParse(terminalNumberString, out int terminalNumber);
            bool isParsedGuid = Guid.TryParse(terminalLocationString, out Guid terminalLocation);
            // These two flags only repeat the null-or-empty checks made in isPopulated. The type
            // text is not parsed here: TerminalInformation maps unrecognized text to Register.
            bool isParsedType = !string.IsNullOrEmpty(terminalTypeString);
            bool isParsedVersion = !string.IsNullOrEmpty(terminalVersionString);
            bool isParsedId = int.TryParse(terminalIdString, out int terminalId);

            // The name, log folder and self-upgrade flag are optional. Every other value must be
            // present and parse.
            var isPopulated = !string.IsNullOrEmpty(terminalNumberString) && !string.IsNullOrEmpty(terminalTypeString) && !string.IsNullOrEmpty(terminalLocationString) && !string.IsNullOrEmpty(terminalVersionString) && !string.IsNullOrEmpty(terminalIdString);

            if (isPopulated && isParsedNumber && isParsedGuid && isParsedType && isParsedVersion && isParsedId)
            {
                // A missing or non-boolean value leaves the flag false.
                bool.TryParse(bmsPerformSelfUpgradeString, out bool bmsPerformSelfUpgrade);
                return new TerminalInformation(terminalId, terminalNumber, terminalTypeString, terminalLocation, terminalVersionString, terminalLogFileFolderString, terminalNameString ?? string.Empty, bmsPerformSelfUpgrade);
            }

            return null;
        }

        private bool HaveServiceDetailsChanged(ServiceDetails serviceDetails)
        {
            if (this.ServiceDetails == null)
            {
                if (serviceDetails?.IsfsUrl != null && serviceDetails.UpgradeServiceUrl != null)
                {
                    return true;
                }
            }

            // With no current details this is always true, so the branch above only returns early.
            // With current details it is true unless both URLs are equal.
            return this.ServiceDetails?.Equals(serviceDetails) != true;
        }

        private bool HasTerminalInformationChanged(TerminalInformation newTerminalInformation)
        {
            // A first non-null value always counts as a change. Later values are compared with
            // TerminalInformation.Equals, which ignores TerminalId, so a change to the id alone is
            // neither persisted nor announced.
            if (this.TerminalInformation == null && newTerminalInformation != null)
            {
                return true;
            }

            return !this.TerminalInformation.Equals(newTerminalInformation);
        }

        /// <summary>
        /// Adds the key when it is absent and otherwise overwrites its value. The change stays in
        /// the given Configuration object until it is saved.
        /// </summary>
        private void UpsertSetting(System.Configuration.Configuration configurationFile, string key, string value)
        {
            var settings = configurationFile.AppSettings.Settings;
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }
        }

        /// <summary>
        /// Returns false only when the details are unchanged, invalid and there was no location
        /// update. A valid message with unchanged URLs returns true but writes nothing and raises
        /// nothing.
        /// </summary>
        public bool TryUpdateServiceDetails(ServiceDetails serviceDetails, bool isValidServiceDetails = false, bool isUpdatedLocation = false)
        {
            bool hasServiceDetailsChanged = this.HaveServiceDetailsChanged(serviceDetails);

            if (!hasServiceDetailsChanged && !isValidServiceDetails && !isUpdatedLocation)
            {
                return false;
            }

            if (isValidServiceDetails && hasServiceDetailsChanged)
            {
                var newTransientBmsSettings = new TransientBmsSettings();
                lock (_lockObject)
                {

                    var absolutePath = GetApplicationDirectory() + @"\appsettings.json";

                    // Reading, modifying and rewriting the file under the shared lock keeps this
                    // method and TryUpdateTerminalInformation from overwriting each other's
                    // fields.
                    TransientBmsSettings transientBmsSettings =  JsonConvert.DeserializeObject<TransientBmsSettings>(File.ReadAllText(absolutePath));

                    transientBmsSettings.IsfsUrl = serviceDetails.IsfsUrl;
                    transientBmsSettings.UpgradeServiceUrl = serviceDetails.UpgradeServiceUrl;

                    var transientBmsToWrite = JsonConvert.SerializeObject(transientBmsSettings, Formatting.Indented);

                    File.WriteAllText(absolutePath, transientBmsToWrite);


                    // Set only after the file write succeeds. A read, parse or write exception
                    // propagates and leaves the in-memory details unchanged.
                    this.ServiceDetails = serviceDetails;
                }


                // Raised after the lock is released, so handlers run without holding it.
                this.ServiceDetailsChanged?.Invoke(this, new EventArgs());
            }
            else if (isUpdatedLocation)
            {
                // A location change alone re-announces the current, unchanged details.
                this.ServiceDetailsChanged?.Invoke(this, new EventArgs());
            }


            return true;
        }

        public bool TryUpdateTerminalInformation(TerminalInformation terminalInformation)
        {
            var isTerminalLocationUpdated = false;
            if (!this.HasTerminalInformationChanged(terminalInformation))
            {
                return isTerminalLocationUpdated;
            }

            // Any detected change clears SystemId and GroupId, not just a location change.
            this._logger.LogInformation($"Terminal Information has changed,LocationId [{terminalInformation.LocationGuid}] discarding current SystemId [{this.SystemId}] and GroupId [{this.GroupId}]");
            this.SystemId = null;
            this.GroupId = Guid.Empty;

            // Also true on the first update when the new version is non-null. The event fires
            // before the file write and before TerminalInformation is replaced, so handlers still
            // see the old values.
            if (this.TerminalInformation?.Version != terminalInformation.Version)
            {
                this.TerminalSoftwareVersionChanged?.Invoke(this, EventArgs.Empty);
            }

            var newTransientBmsSettings = new TransientBmsSettings();

            lock (_lockObject)
            {
                var absolutePath = GetApplicationDirectory() + @"\appsettings.json";

                TransientBmsSettings transientBmsSettings = JsonConvert.DeserializeObject<TransientBmsSettings>(File.ReadAllText(absolutePath));


                transientBmsSettings.TerminalId = terminalInformation.TerminalId;
                transientBmsSettings.TerminalNumber = terminalInformation.TerminalNumber;

                transientBmsSettings.TerminalName = terminalInformation.TerminalName;
                transientBmsSettings.TerminalType = terminalInformation.TerminalType;
                transientBmsSettings.BmsPerformSelfUpgrade = terminalInformation.BmsPerformSelfUpgrade;
                transientBmsSettings.LocationId = terminalInformation.LocationGuid;
                transientBmsSettings.TerminalLogFileFolder = terminalInformation.TerminalLogFileFolder;
                transientBmsSettings.Version = terminalInformation.Version;


                var transientBmsToWrite = JsonConvert.SerializeObject(transientBmsSettings, Formatting.Indented);

                File.WriteAllText(absolutePath, transientBmsToWrite);


                // A first value with a non-empty location gives true. A move to Guid.Empty gives
                // false even though the location changed.
                if (this.TerminalInformation?.LocationGuid != terminalInformation.LocationGuid && terminalInformation.LocationGuid != Guid.Empty)
                {
                    isTerminalLocationUpdated = true;
                }

                this.TerminalInformation = terminalInformation;
                // Unlike ServiceDetailsChanged, this event is raised while the file lock is held.
                // Same-thread calls back into the update methods still proceed because the lock is
                // reentrant.
                this.TerminalInformationChanged?.Invoke(this, EventArgs.Empty);
                return isTerminalLocationUpdated;
            }



        }
    }
}
