/*
 * Keeps the store's terminal topology in memory and mirrors changes to a repository. The
 * constructor loads the stored topology. Changes reported through OnInStoreTopologyChanged and
 * calls to Synchronize take effect only when this client is master. Each of them pushes the local
 * topology to the server through the connection manager, then merges in terminals the server knows
 * that are missing locally. Terminals the client interface excludes are dropped from memory and
 * repository wherever they are met. Register mode is cached after the first read, and
 * RegisterModeChanged fires when a different mode is written.
 */
using System;
using System.Linq;

using Syrator.FeatureFlags.Abstractions;

using Microsoft.Extensions.Logging;

using Pos.Clients;
using Pos.Extensions;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.InStoreClientService.Services;
using Pos.InStoreTopology;
using Terminal = Pos.InStoreTopology.Terminal;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;
using Pos.Windows.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Thread-safe state for in store topology
    /// </summary>
    public class InStoreTopologyService : IInStoreTopologyService, IInStoreTopologyServiceBase, IClientSynchronizationTask
    {
        /// <summary>
        /// Static, so all instances share one lock. OnInStoreTopologyChanged holds it while
        /// SynchronizeInStoreTopology takes it again on the same thread, which Monitor allows.
        /// </summary>
        private static readonly object _lock = new object();
        
        protected IInStoreTopologyRepository _inStoreTopologyRepository;
        
        private readonly IPosWindowsClient _client;
        private readonly IClientInterface _clientInterface;
        private readonly IConnectionManager _connectionManager;
        private readonly IFeatureFlagValueService _featureFlagService;
        private readonly ILogger<InStoreTopologyService> _logger;
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Null until the first GetRegisterMode or UpdateRegisterMode call; after that the
        /// repository is not read again.
        /// </summary>
        private RegisterMode? _currentCachedRegisterMode;
        private Pos.InStoreTopology.InStoreTopology _inStoreTopology;
        /// <summary>
        /// While this is 0, SynchronizeInStoreTopology skips the backup-primary cleanup.
        /// </summary>
        private int _backupPrimaryTerminalId;

        public event EventHandler<EventArgs> RegisterModeChanged;

        /// <summary>
        /// Each access returns a new one-element array holding the enum's default value.
        /// </summary>
        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[]
        {
            default(SynchronizationType)
        };

        public InStoreTopologyService(
            IClientInterface clientInterface,
            IConnectionManager connectionManager,
            IFeatureFlagValueService featureFlagService,
            IInStoreTopologyRepository inStoreTopologyRepository,
            IPosWindowsClient client,
            ISessionManager sessionManager,
            ILogger<InStoreTopologyService> logger)
        {
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _connectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _inStoreTopologyRepository = inStoreTopologyRepository ?? throw new ArgumentNullException(nameof(inStoreTopologyRepository));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));

            _logger = logger;
            // Loaded as stored; excluded terminals are filtered out only by later reloads,
            // refreshes or terminal updates.
            _inStoreTopology = _inStoreTopologyRepository.GetInStoreTopology();
        }

        public InStoreTopology.InStoreTopology CurrentInStoreTopology => _inStoreTopology;

        public bool AreAllRegistersConnected()
        {
            // A deferred query that each All call below runs again; only registers that have
            // connected are counted.
            var registers = CurrentInStoreTopology.GetTerminals()
                .Where(i => i.HasConnected && i.TerminalType == TerminalType.Register);

            // If no connected register other than this terminal exists and the business-date flag
            // is set, the result is false and sessions are not checked. All on an empty set is
            // true, so with no connected registers and the flag unset the method returns true.
            if (registers.All(x => x.Id == _clientInterface.CurrentTerminalId) &&
                _inStoreTopologyRepository.HasConnectedForCurrentBusinessDate())
            {
                return false;
            }

            SessionList activeSessions = _sessionManager.GetSessionsForLocation(_clientInterface.LocationId);
            
            // Example: registers 1 and 2 have connected but only 1 has a session, so the result is
            // false.
            return registers.All(i =>
                activeSessions.Any(j => j.TerminalId == i.Id));
        }

        public bool IsTerminalAvailableOnCurrentBusinessDate(int terminalId)
        {
            Terminal terminal = CurrentInStoreTopology.GetTerminals().FirstOrDefault(i => i.Id == terminalId);

            if (terminal == null || !terminal.HasConnected)
            {
                return false;
            }

            return true;
        }

        public void ClearLocationInStoreTopology()
        {
            // The table is emptied before the reload, so the in-memory topology is rebuilt from
            // whatever the repository returns afterwards.
            _inStoreTopologyRepository.ClearInStoreTopologyTable();

            LoadInStoreTopology();
        }

        public int GetBackupPrimaryTerminalId()
        {
            return _backupPrimaryTerminalId;
        }

        public int GetMasterTerminalId(Guid locationId)
        {
            // Returns the id of the first terminal flagged as master, or 0 when none is.
            return _inStoreTopology.GetTerminals().FirstOrDefault(i => i.IsMaster)?.Id ?? 0;
        }

        public Pos.Windows.Enums.RegisterMode GetRegisterMode()
        {
            if (_currentCachedRegisterMode != null)
            {
                return _currentCachedRegisterMode.Value;
            }

            // The repository value is cached; later changes reach the cache only through
            // UpdateRegisterMode.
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

        public bool IsTerminalExcludedFromTopology(Terminal terminal)
        {
            return _clientInterface.IsTerminalExcludedFromTopology(terminal.Id);
        }

        public bool IsTerminalExcludedFromTopology(int terminalId)
        {
            return _clientInterface.IsTerminalExcludedFromTopology(terminalId);
        }

        public bool IsTerminalInTopology(string name)
        {
            return _inStoreTopologyRepository.IsTerminalInTopology(name);
        }

        private void LoadInStoreTopology()
        {
            var inStoreTopology = _inStoreTopologyRepository.GetInStoreTopology();
            // A fresh topology replaces the old one; excluded terminals are deleted from the
            // repository instead of being added.
            _inStoreTopology = new Pos.InStoreTopology.InStoreTopology();

            foreach (Terminal terminal in inStoreTopology.GetTerminals())
            {
                if (IsTerminalExcludedFromTopology(terminal))
                {
                    _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                }
                else
                {
                    _inStoreTopology.AddTerminal(terminal);
                }
            }
        }

        public void OnInStoreTopologyChanged(Terminal terminal)
        {
            // Both a null terminal and a non-positive id are logged and then throw
            // ArgumentException.
            if (terminal == null || terminal.Id <= 0)
            {
                var message = $"{nameof(terminal)} is NULL";
                _logger?.LogError(message);
                throw new ArgumentException(message);
            }

            // Clients that are not master ignore topology changes without error.
            if (!_client.IsMaster || _inStoreTopologyRepository is null)
            {
                return;
            }

            lock (_lock)
            {
                // The terminal is applied locally before the whole topology is pushed to the
                // server.
                UpdateInstoreTopologyTerminal(terminal);

                SynchronizeInStoreTopology(_inStoreTopology);
            }
        }

        private void OnRegisterModeChanged()
        {
            RegisterModeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshInStoreTopologyAfterStateInitialized()
        {
            var changed = false;

            // Excluded terminals are removed from memory and repository; register mode is
            // re-evaluated only if at least one was removed.
            foreach (var terminal in _inStoreTopology.GetTerminals())
            {
                if (IsTerminalExcludedFromTopology(terminal))
                {
                    _inStoreTopology.RemoveTerminal(terminal);
                    _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                    changed = true;
                }
            }

            if (changed)
            {
                UpdateRegisterMode();
            }
        }

        public void RemoveInStoreTopologyTerminal(int terminalId)
        {
            if (_inStoreTopologyRepository is null)
            {
                throw new ArgumentNullException(nameof(_inStoreTopologyRepository));
            }

            // The repository row is deleted even when the terminal isn't held in memory, and
            // register mode is re-evaluated in both cases.
            _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminalId);

            Terminal terminal = CurrentInStoreTopology.GetTerminals().Find(x => x.Id == terminalId);

            if (terminal != null)
            {
                CurrentInStoreTopology.RemoveTerminal(terminal);
            }

            UpdateRegisterMode();
            _logger?.LogDebug($"Removed terminal {terminalId} FROM In-Store Topology Table");
        }

        public void SetBackupPrimaryTerminalId(int terminalId)
        {
            _backupPrimaryTerminalId = terminalId;

            CleanTopologyTableWithBackupPrimary();
        }

        private void CleanTopologyTableWithBackupPrimary()
        {
            // Finds the first terminal still flagged master that is neither this terminal nor the
            // backup primary. Example: current terminal 1, backup 2 and terminal 3 flagged master,
            // so terminal 3 is demoted; each call handles only one such terminal.
            Terminal terminal = CurrentInStoreTopology?.GetTerminals()?.Find(i =>
                i.IsMaster &&
                i.Id != _clientInterface.CurrentTerminalId &&
                i.Id != _backupPrimaryTerminalId);

            if (terminal != null)
            {
                // Removing it first means UpdateInstoreTopologyTerminal finds no old entry, so it
                // re-adds the demoted terminal and writes it to the repository.
                _inStoreTopology.RemoveTerminal(terminal);
                terminal.IsMaster = false;
                UpdateInstoreTopologyTerminal(terminal);
            }
        }

        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus().SetSuccessful();

            // Only the master synchronizes; other clients report success without doing any work.
            if (!_client.IsMaster)
            {
                return status;
            }

            if (!SynchronizeInStoreTopology(_inStoreTopology))
            {
                // A failed server call is marked not to be retried.
                return status.SetFailure().DoNoRetry();
            }

            return status;
        }

        private bool SynchronizeInStoreTopology(InStoreTopology.InStoreTopology clientTopology)
        {
            lock (_lock)
            {
                if (_backupPrimaryTerminalId != 0)
                {
                    CleanTopologyTableWithBackupPrimary();
                }

                var serverTopology = new InStoreTopology.InStoreTopology();

                // SafeExecute returning false means the call failed; serverTopology then keeps its
                // empty default and nothing is merged.
                var success = _connectionManager.SafeExecute(() =>
                {
                    serverTopology = _clientInterface.SynchronizeInStoreTopology(clientTopology);
                });

                if (!success)
                {
                    return false;
                }

                // Only server terminals with a positive id that are missing locally are merged;
                // terminals on both sides keep the client's version. Example: the client has 1 and
                // 2 and the server returns 1, 2 and 3, so only 3 is added.
                serverTopology.GetTerminals()
                    .Where(i => i.Id > 0 && clientTopology.GetTerminals().All(j => j.Id != i.Id))
                    .ToList().ForEach(UpdateInstoreTopologyTerminal);

                return true;
            }
        }

        public void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected)
        {
            _inStoreTopologyRepository.UpdateHasConnectedForCurrentBusinessDate(hasConnected);
        }

        private void UpdateInstoreTopologyTerminal(Terminal terminal)
        {
            // Excluded terminals are removed from memory and repository instead of being stored.
            if (IsTerminalExcludedFromTopology(terminal))
            {
                _inStoreTopology.RemoveTerminal(terminal);
                _inStoreTopologyRepository.DeleteInStoreTopologyTerminal(terminal.Id);
                return;
            }

            Terminal oldTerminal = _inStoreTopology.GetTerminals().Find(x => x.Id == terminal.Id);
            
            // Writes happen only for a new terminal or one that differs by AreEqual; an identical
            // terminal causes no repository insert.
            if (oldTerminal == null || !oldTerminal.AreEqual(terminal))
            {
                if (oldTerminal != null)
                {
                    _inStoreTopology.RemoveTerminal(oldTerminal);
                }
                
                _inStoreTopology.AddTerminal(terminal);
                _inStoreTopologyRepository.InsertInStoreTopologyTerminal(terminal);
            }
        }

        public void UpdateIsSelfSufficient(bool isSelfSufficient)
        {
            _inStoreTopologyRepository.UpdateIsSelfSufficient(isSelfSufficient);
        }

        public void UpdateRegisterMode()
        {
            // GetRegisterMode fills the cache first, so the overload below compares against the
            // stored mode.
            if (_client.IsMaster && GetRegisterMode() != RegisterMode.Master)
            {
                UpdateRegisterMode(RegisterMode.Master);
            }

            if (!_client.IsMaster && GetRegisterMode() != RegisterMode.Secondary)
            {
                UpdateRegisterMode(RegisterMode.Secondary);
            }
        }

        /// <summary>
        /// A null cache never equals a mode, so the first call always writes. The cache and
        /// repository are both updated before RegisterModeChanged fires.
        /// </summary>
        public void UpdateRegisterMode(RegisterMode mode)
        {
            // don't update the database if register mode is the same
            if (_currentCachedRegisterMode == mode)
            {
                return;
            }

            _currentCachedRegisterMode = mode;

            _inStoreTopologyRepository?.UpdateRegisterMode(mode);

            OnRegisterModeChanged();
        }
    }
}
