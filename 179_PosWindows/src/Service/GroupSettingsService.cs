/*
 * Fetches the group settings from the server on each synchronization round, which depends on the
 * connection task. It swaps in the new object only when none is held or its version differs from
 * the held one. After a swap it calls RaiseGroupSettingsChanged on the client instance, if there
 * is one. A failed fetch publishes a failure and returns a jittered failure status, and the first
 * later success publishes a restoration.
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
    /// Keeps the terminal's group settings current: each synchronization asks the server for the
    /// group settings over the server connection and takes them when their version differs from
    /// the one held (the client then tells its screens). A failed request is published as a failure of this task.
    /// </summary>
    public class GroupSettingsService : IClientSynchronizationTask, INeedInitializationAfterConnectionAttempted
    {
        private readonly ClientInterface _clientInterface;
        private readonly IConnectionManager _connectionManager;
        private readonly ILogger<GroupSettingsService> _logger;
        private readonly IClientSynchronizationTaskStatusPublisher _publisher;
        private readonly IUpgradeService _upgradeService;
        /// <summary>
        /// True between a failed round and the next successful one; this limits PublishRestored to
        /// one call per run of failures.
        /// </summary>
        private bool _failed;

        public GroupSettingsService(IConnectionManager connectionManager, ClientInterface clientInterface,
            IClientSynchronizationTaskStatusPublisher publisher, ILogger<GroupSettingsService> logger, IUpgradeService upgradeService)
        {
            _connectionManager = connectionManager;
            _clientInterface = clientInterface;
            _publisher = publisher;
            _logger = logger;
            _upgradeService = upgradeService;
        }

        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

        public bool Initialize()
        {
            return true;
        }

        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus();
            var current = _clientInterface.GroupSettings;
            Pos.InStoreClientService.Data.GroupSettings settings = null;
            // The version sent is 0 when no settings are held yet. Either a false result from
            // SafeExecute or a null reply counts as a failure.
            if (!_connectionManager.SafeExecute(ConnectionPreference.ServerConnection,
                    () => settings = _clientInterface.GetGroupSettings(current?.Version ?? 0)) || settings == null)
            {
                _failed = true;
                _publisher.PublishFailure(nameof(GroupSettingsService), ClientSynchronizationTaskFailureReasons.ServerSynchronization);
                return status.SetFailure().AddJitter();
            }

            if (current == null || settings.Version != current.Version)
            {
                _logger.LogInformation($"Group settings version {settings.Version} received");
                // The settings are stored before RaiseGroupSettingsChanged runs, so handlers that
                // read GroupSettings already see the new version.
                _clientInterface.GroupSettings = settings;
                PosWindowsClient.Instance?.RaiseGroupSettingsChanged();
            }

            if (_failed)
            {
                _failed = false;
                _publisher.PublishRestored(nameof(GroupSettingsService), ClientSynchronizationTaskFailureReasons.ServerSynchronization);
            }

            return status.SetSuccessful();
        }
    }
}
