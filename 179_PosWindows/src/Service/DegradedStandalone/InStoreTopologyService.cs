using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.DegradedMode;
using Pos.Extensions;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.InStoreClientService.Services;
using Pos.InStoreTopology;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces.DegradedStandalone;
using Pos.Windows.Tasks;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Windows.Service.DegradedStandalone
{
    /// <summary>
    /// Keeps the local list of in-store registers in step with the database and the server, and
    /// caches this register's mode so repeated reads skip the repository.
    /// </summary>
    public class InStoreTopologyService : IInStoreTopologyService, IClientSynchronizationTask
    {
        /// <summary>
        /// Static, so every instance of this service shares one lock and only one topology sync
        /// with the server runs at a time.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly IPosWindowsClient _client;
        private readonly IClientInterface _clientInterface;
        private readonly IConnectionManager _connectionManager;
        /// <summary>
        /// Null until first read or first set; after that it is the value callers see, and the
        /// repository is written only when it changes.
        /// </summary>
        private RegisterMode? _currentCachedRegisterMode;

        /// <inheritdoc />
        public SynchronizationType[] ClientSynchronizationTaskDependencies => new SynchronizationType[1];

        /// <summary>
        /// Gets the current in-store topology. May be null if not initialized
        /// </summary>
        public InStoreTopology.InStoreTopology CurrentInStoreTopology => _inStoreTopology;

        private readonly IFeatureFlagValueService _featureFlagService;

        private InStoreTopology.InStoreTopology _inStoreTopology;

        protected IInStoreTopologyRepository _inStoreTopologyRepository;

        private readonly ILogger<InStoreTopologyService> _logger;
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Event is raised when the In-Store Mode changes
        /// </summary>
        public event EventHandler<EventArgs> RegisterModeChanged;

        /// <summary>
        /// Creates an instance
        /// </summary>
        public InStoreTopologyService(IClientInterface clientInterface, IConnectionManager connectionManager, IFeatureFlagValueService featureFlagService, IInStoreTopologyRepository inStoreTopologyRepository, IPosWindowsClient client, ISessionManager sessionManager, ILogger<InStoreTopologyService> logger)
        {
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _connectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _inStoreTopologyRepository = inStoreTopologyRepository ?? throw new ArgumentNullException(nameof(inStoreTopologyRepository));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
            _logger = logger;
            // Loaded as stored, so excluded terminals can still be present until
            // LoadInStoreTopology or RefreshInStoreTopologyAfterStateInitialized prunes them.
            _inStoreTopology = _inStoreTopologyRepository.GetInStoreTopology();
        }

        /// <summary>
        /// Gets a value indicating whether all previously connected terminals are currently online and connected
        /// </summary>
        /// <returns>
        /// Returns true if all terminals that are in the in-store topology and have connected are currently connected
        /// </returns>
        public bool AreAllRegistersConnected()
        {
            // Grab the local topology + only those registers that have connected (ignore first time setup where no terminal in IST has ever connected)
            var localTopology = CurrentInStoreTopology.GetTerminals().Where(i => i.HasConnected && i.TerminalType == Pos.Clients.TerminalType.Register);
            // All() is true on an empty list too, so a store where no stationary till has
            // connected yet also lands here once this terminal has connected today.
            if (localTopology.All(x => x.Id == _clientInterface.CurrentTerminalId) && _inStoreTopologyRepository.HasConnectedForCurrentBusinessDate())
            {
                // once every other terminal has gone offline, the last running local register should not auto exit degraded mode
                return false;
            }

            var activeSessions = _sessionManager.GetSessionsForLocation(_clientInterface.LocationId);

            // Every stationary till that has connected needs a live session at this location; one
            // missing terminal makes the result false.
            return localTopology.All(i => activeSessions.Any(j => j.TerminalId == i.Id));
        }

        /// <summary>
        /// Determine if terminal present in local topology and has connected for current business date
        /// </summary>
        /// <param name="terminalId"></param>
        /// <returns></returns>
        public bool IsTerminalAvailableOnCurrentBusinessDate(int terminalId)
        {
            var localTopology = CurrentInStoreTopology.GetTerminals().FirstOrDefault(i => i.Id.Equals(terminalId));
            // A terminal that is listed but has never connected counts the same as one that is not
            // listed.
            if (null == localTopology || !localTopology.HasConnected)
                return false;

            return true;
        }

        /// <summary>
        /// Clears the local instore topology terminal rows
        /// </summary>
        public void ClearLocationInStoreTopology()
        {
            _inStoreTopologyRepository.ClearInStoreTopologyTable();
            LoadInStoreTopology();
        }

        /// <summary>
        /// Reads only the cached mode, so it reports false until a mode has been read or set on
        /// this instance.
        /// </summary>
        public DegradedModeStatus GetDegradedModeStatus()
        {
            return _currentCachedRegisterMode == RegisterMode.Degraded ? new DegradedModeStatus(true) : new DegradedModeStatus(false);
        }

        /// <summary>
        /// Gets the master terminal id for given location id
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public int GetMasterTerminalId(Guid locationId)
        {
            // The first terminal flagged as master wins; 0 means none is flagged. The locationId
            // argument is not used.
            var masterTerminal = _inStoreTopology.GetTerminals().FirstOrDefault(i => i.IsMaster);
            return masterTerminal?.Id ?? 0;
        }

        public RegisterMode GetRegisterMode()
        {
            if (_currentCachedRegisterMode.HasValue)
                return _currentCachedRegisterMode.Value;

            // Cached for the life of the instance; later changes go through
            // UpdateRegisterMode(mode) so the cache and the database agree.
            _currentCachedRegisterMode = _inStoreTopologyRepository.GetRegisterMode();
            return _currentCachedRegisterMode.Value;
        }

        public bool HasConnectedForCurrentBusinessDate()
        {
            return _inStoreTopologyRepository.HasConnectedForCurrentBusinessDate();
        }

        public bool IsSelfSufficient()
        {
            return _inStoreTopologyRepository.IsSelfSufficient();
        }


        /// <summary>
        /// Determines if a given terminal is excluded from the In-Store topology (not allowed to enter business on the server).
        /// </summary>
        /// <param name="terminal">The terminal object.</param>
        /// <returns>True if the terminal is excluded from In-Store topology; otherwise false.</returns>
        public bool IsTerminalExcludedFromTopology(Terminal terminal)
        {
            return _clientInterface.IsTerminalExcludedFromTopology(terminal.Id);
        }

        /// <summary>
        /// Determines if the terminal is excluded from the In-Store topology (not allowed to enter business on the server).
        /// </summary>
        /// <param name="terminalId">The terminal database id.</param>
        /// <returns>True if the terminal is excluded from In-Store topology; otherwise false.</returns>
        public bool IsTerminalExcludedFromTopology(int terminalId)
        {
            return _clientInterface.IsTerminalExcludedFromTopology(terminalId);
        }

        public bool IsTerminalInTopology(string name)
        {
            return _inStoreTopologyRepository.IsTerminalInTopology(name);
        }

        /// <summary>
        /// Rebuilds the in-memory list from the database and deletes excluded terminals from the
        /// database as it goes, so both end up without them.
        /// </summary>
        private void LoadInStoreTopology()
        {
            var dbIst = _inStoreTopologyRepository.GetInStoreTopology();
            _inStoreTopology = new InStoreTopology.InStoreTopology();

            foreach (var terminal in dbIst.GetTerminals())
            {
                // Skip excluded terminals; clean from db
                if (IsTerminalExcludedFromTopology(terminal))
                {
                    _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                    continue;
                }
                _inStoreTopology.AddTerminal(terminal);
            }
        }

        public void OnInStoreTopologyChanged(Terminal terminal)
        {
            // Ids of zero or below are rejected along with null.
            if (terminal is null || terminal.Id <= 0)
            {
                var message = "terminal is NULL";
                _logger?.LogError(message);
                throw new ArgumentException(message);
            }

            // Only the master pushes topology changes to the server; other registers ignore the
            // change.
            if (!_client.IsMaster || _inStoreTopologyRepository is null)
                return;

            UpdateInstoreTopologyTerminal(terminal);
            // Sends the whole local topology, not just the changed terminal, so the server sees
            // the full current list.
            SynchronizeInStoreTopology(_inStoreTopology);
        }

        private void OnRegisterModeChanged()
        {
            RegisterModeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Over a service restart (load inStoreTopology) when a new terminal in excluded by a config change.
        /// </summary>
        public void RefreshInStoreTopologyAfterStateInitialized()
        {
            var hasChanged = false;
            // Removing from the topology while looping is only safe if GetTerminals returns a
            // copy; the mode is rechecked only when something was removed.
            foreach (var terminal in _inStoreTopology.GetTerminals())
            {
                if (IsTerminalExcludedFromTopology(terminal))
                {
                    // Skip excluded terminals; clean from db
                    _inStoreTopology.RemoveTerminal(terminal);
                    _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                    hasChanged = true;
                }
            }

            if (hasChanged)
            {
                UpdateRegisterMode();
            }
        }

        /// <summary>
        /// Removes an terminal from the local in-store topology (i.e. when a client store locally).
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        public void RemoveInStoreTopologyTerminal(int terminalId)
        {
            if (_inStoreTopologyRepository == null)
            {
                throw new ArgumentNullException(nameof(_inStoreTopologyRepository));
            }

            // The database row is deleted even when the terminal is not in the in-memory list.
            _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminalId);

            var terminal = CurrentInStoreTopology.GetTerminals().Find(x => x.Id == terminalId);
            if (terminal != null)
            {
                CurrentInStoreTopology.RemoveTerminal(terminal);
            }
            UpdateRegisterMode();

            // Pushed right after the mode check so the client's degraded flag follows the cached
            // mode.
            _client.DegradedModeStatus = GetDegradedModeStatus();

            _logger?.LogDebug($"Removed terminal {terminalId} FROM In-Store Topology Table");
        }

        /// <summary>
        /// Synchronizes In-Store Topology with other In-Stores
        /// </summary>
        public SynchronizationTaskStatus Synchronize()
        {
            var result = new SynchronizationTaskStatus().SetSuccessful();
            // Non-master registers report success without syncing, so they are never retried or
            // flagged as failing.
            if (!_client.IsMaster) return result;

            if (!SynchronizeInStoreTopology(_inStoreTopology))
                return result.SetFailure().DoNoRetry();

            return result;
        }

        private bool SynchronizeInStoreTopology(InStoreTopology.InStoreTopology clientTopology)
        {
            lock (_lock)
            {
                var serverTopology = new InStoreTopology.InStoreTopology();

                // Synchronize with the server; if no response, return false
                var isSynchronizationSuccess = _connectionManager.SafeExecute(() =>
                {
                    serverTopology = _clientInterface.SynchronizeInStoreTopology(clientTopology);
                });

                if (!isSynchronizationSuccess) return false;

                // Any topology reported in the server results that has an ID is outside the topology
                serverTopology.GetTerminals().Where(i => i.Id > 0 && clientTopology.GetTerminals().All(j => j.Id != i.Id))
                    .ToList().ForEach(UpdateInstoreTopologyTerminal);

                return true;
            }
        }

        public void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected)
        {
            _inStoreTopologyRepository.UpdateHasConnectedForCurrentBusinessDate(hasConnected);
        }

        /// <summary>
        /// Updates the in-store topology master terminal
        /// </summary>
        /// <param name="terminalId"></param>
        public void UpdateInStoreTopologyMasterTerminal(int terminalId)
        {
            if (terminalId <= 0)
            {
                var message = $"Invalid {nameof(terminalId)} : {terminalId}";
                _logger?.LogError(message);
                throw new ArgumentException(message);
            }

            if (_clientInterface.IsTerminalExcludedFromTopology(terminalId))
            {
                var message = $"Terminal {nameof(terminalId)} : {terminalId} is excluded from topology";
                _logger?.LogError(message);
                throw new ArgumentException(message);
            }

            // The second argument tells the repository whether this register itself is becoming
            // the master.
            _inStoreTopologyRepository.UpdateInStoreTopologyMasterTerminal(terminalId, terminalId == _clientInterface.CurrentTerminalId);

            // Reloaded from the database so the in-memory master flags match what was just stored.
            LoadInStoreTopology();

            _logger?.LogDebug($"Successfully updated New Master Terminal");
        }

        private void UpdateInstoreTopologyTerminal(Terminal terminal)
        {
            // An excluded terminal cannot be in the topology. Clean up prev db;
            if (IsTerminalExcludedFromTopology(terminal))
            {
                _inStoreTopology.RemoveTerminal(terminal);
                _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                return;
            }

            //the topology needs updating if it contains a different terminal with same terminal id
            var currentTerminal = _inStoreTopology.GetTerminals().Find(x => x.Id == terminal.Id);
            // A terminal with the same id but different data replaces the old entry instead of
            // being added beside it.
            if (currentTerminal is null || !currentTerminal.AreEqual(terminal))
            {
                if (currentTerminal != null)
                {
                    _inStoreTopology.RemoveTerminal(currentTerminal);
                }
                _inStoreTopology.AddTerminal(terminal);
                // Written to the database after the in-memory list, keeping the two the same.
                _inStoreTopologyRepository.InsertInStoreTopologyTerminal(terminal);
            }
        }


        public void UpdateIsSelfSufficient(bool isSelfSufficient)
        {
            _inStoreTopologyRepository.UpdateIsSelfSufficient(isSelfSufficient);
        }

        /// <summary>
        /// Checks the actual mode of the register, resets if needed
        /// </summary>
        public void UpdateRegisterMode()
        {
            // If master and current mode is not 'MASTER', update the mode
            if (_client.IsMaster && GetRegisterMode() != RegisterMode.Master)
            {
                UpdateRegisterMode(RegisterMode.Master);
            }

            // If not master and current mode is not secondary, update the mode
            if (!_client.IsMaster && GetRegisterMode() != RegisterMode.Secondary)
            {
                UpdateRegisterMode(RegisterMode.Secondary);
            }
        }

        public void UpdateRegisterMode(RegisterMode mode)
        {
            // Setting the mode it already has does nothing, so no event is raised and nothing is
            // written.
            if (_currentCachedRegisterMode == mode)
                return;

            _currentCachedRegisterMode = mode;
            _inStoreTopologyRepository?.UpdateRegisterMode(mode);

            // Only entering degraded sets the client flag here; leaving it is reflected through
            // GetDegradedModeStatus by callers such as RemoveInStoreTopologyTerminal.
            if (_currentCachedRegisterMode == RegisterMode.Degraded)
            {
                _client.DegradedModeStatus = new DegradedModeStatus(true);
            }

            // Raised on the calling thread after the cache and the database are updated.
            OnRegisterModeChanged();
        }
    }
}
