/*
 * Runs as a synchronization task that depends on the connection task. It fetches the global
 * settings from the server and replaces the client's copy only when the version changes, sending
 * the held version, or 0 when none is held. A failed round marks the task as failed and returns a
 * jittered failure status. The next successful round publishes a restoration once, so failure and
 * restoration notices alternate rather than repeat.
 */
using Microsoft.Extensions.Logging;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Keeps the terminal's global settings current: each synchronization asks the server for the
    /// global settings over the server connection and takes them when their version differs from
    /// the one held. A failed request is published as a failure of this task.
    /// </summary>
    public class GlobalSettingsService : IClientSynchronizationTask, INeedInitializationAfterConnectionAttempted
    {
        private readonly ClientInterface _clientInterface;
        private readonly IConnectionManager _connectionManager;
        private readonly ILogger<GlobalSettingsService> _logger;
        private readonly IClientSynchronizationTaskStatusPublisher _publisher;
        private readonly IUpgradeService _upgradeService;
        /// <summary>
        /// Set by a failed round and cleared by the next successful one, so PublishRestored is sent
        /// only after a failure.
        /// </summary>
        private bool _failed;

        public GlobalSettingsService(IConnectionManager connectionManager, ClientInterface clientInterface,
            IClientSynchronizationTaskStatusPublisher publisher, ILogger<GlobalSettingsService> logger, IUpgradeService upgradeService)
        {
            _connectionManager = connectionManager;
            _clientInterface = clientInterface;
            _publisher = publisher;
            _logger = logger;
            _upgradeService = upgradeService;
        }

        /// <summary>
        /// Lists the connection synchronization as this task's only dependency.
        /// </summary>
        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

        public bool Initialize()
        {
            return true;
        }

        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus();
            var current = _clientInterface.GlobalSettings;
            Pos.Global.Settings.GlobalSettings settings = null;
            // The round fails when SafeExecute reports false or the server returns null settings;
            // either way the held settings stay in place.
            if (!_connectionManager.SafeExecute(ConnectionPreference.ServerConnection,
                    () => settings = _clientInterface.GetGlobalSettings(current?.Version ?? 0)) || settings == null)
            {
                _failed = true;
                _publisher.PublishFailure(nameof(GlobalSettingsService), ClientSynchronizationTaskFailureReasons.ServerSynchronization);
                return status.SetFailure().AddJitter();
            }

            // Settings are also stored when none were held. An equal version keeps the existing
            // object even though the server sent a new one.
            if (current == null || settings.Version != current.Version)
            {
                _logger.LogInformation($"Global settings version {settings.Version} received");
                _clientInterface.GlobalSettings = settings;
            }

            if (_failed)
            {
                _failed = false;
                _publisher.PublishRestored(nameof(GlobalSettingsService), ClientSynchronizationTaskFailureReasons.ServerSynchronization);
            }

            return status.SetSuccessful();
        }
    }
}
