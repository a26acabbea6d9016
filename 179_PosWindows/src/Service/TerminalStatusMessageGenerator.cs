/*
 * Assembles a TerminalStatusMessage from the client, the settings provider, a feature flag, the
 * entry assembly and the logging options, reading each one fresh on every Generate call. Every
 * source except the client, the assembly and the file system may be missing: null lookups fall
 * back to false, Guid.Empty, 0 or a null field. A URL that does not parse as an absolute URI is
 * left null, and the message is still built.
 */
using System;
using System.IO;
using AssemblyWrapper;
using Pos.Clients;
using Pos.InterprocessCommunication.Messages;
using Pos.Windows.FileSystem;
using Syrator.Extensions.Logging.Legacy;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Builds the status message this terminal sends the maintenance service: where the terminal
    /// is (location, number, id, name), its version and log folder, the in-store frontend and
    /// upgrade service addresses, and whether the maintenance service is to upgrade itself.
    /// </summary>
    public class TerminalStatusMessageGenerator
    {
        /// <summary>
        /// Name of the feature flag copied into BmsPerformSelfUpgrade; a missing flag service gives
        /// false.
        /// </summary>
        public const string BmsSelfUpgradeFeatureFlag = "InStore.SyratorMaintenanceServicePerformsSelfUpgrade";

        private readonly IAssembly _assembly;
        private readonly IPosWindowsClient _client;
        private readonly IFeatureFlagValueService _featureFlagService;
        private readonly IFileSystem _fileSystem;
        private readonly SyratorLegacyLoggingOptions _loggingOptions;
        private readonly IPosClientSettingsProvider _settingsProvider;

        public TerminalStatusMessageGenerator(IPosClientSettingsProvider settingsProvider, IPosWindowsClient client,
            IFeatureFlagValueService featureFlagService, IFileSystem fileSystem, IAssembly assembly, SyratorLegacyLoggingOptions loggingOptions)
        {
            _settingsProvider = settingsProvider;
            _client = client;
            _featureFlagService = featureFlagService;
            _fileSystem = fileSystem;
            _assembly = assembly;
            _loggingOptions = loggingOptions;
        }

        public TerminalStatusMessage Generate(bool fullyOperational)
        {
            var clientInterface = _client.ClientInterface;
            var terminal = clientInterface?.CurrentTerminal;
            // Each message gets its own correlation id. TerminalDescription is the TerminalType
            // member's name, or null for a value with no defined name. Version falls back to this
            // class's assembly when there is no entry assembly.
            var message = new TerminalStatusMessage
            {
                CorrelationId = Guid.NewGuid(),
                FullyOperational = fullyOperational,
                BmsPerformSelfUpgrade = _featureFlagService?.GetValue(BmsSelfUpgradeFeatureFlag) ?? false,
                LocationId = clientInterface?.LocationId ?? Guid.Empty,
                TerminalNumber = _client.TerminalNumber,
                TerminalId = terminal?.Id ?? 0,
                TerminalName = terminal?.Name,
                TerminalDescription = Enum.GetName(typeof(TerminalType), _client.TerminalType),
                Version = (_assembly.GetEntryAssembly() ?? GetType().Assembly).GetName().Version.ToString(),
                IsfsUrl = ToUri(_settingsProvider?.GetSettings()?.InStoreFrontendServiceSettings?.Url),
                UpgradeServiceUrl = ToUri(clientInterface?.GlobalSettings?.InternalWebServices?.UpgradeServiceUrl)
            };

            // The log folder is named only when it exists on this machine.
            var logFolder = string.IsNullOrEmpty(_loggingOptions?.PathAndFileNameBase) ? null : Path.GetDirectoryName(_loggingOptions.PathAndFileNameBase);
            // PathAndFileNameBase holds a path plus a file-name prefix, so its directory part is
            // the folder; for example, C:\Logs\pos gives C:\Logs.
            if (!string.IsNullOrEmpty(logFolder) && _fileSystem.DirectoryExists(logFolder))
            {
                message.TerminalLogFileFolder = logFolder;
            }

            return message;
        }

        /// <summary>
        /// Null, relative and malformed strings all give null; for example, "/api" is relative and
        /// is dropped.
        /// </summary>
        private static Uri ToUri(string url) => Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri : null;
    }
}
