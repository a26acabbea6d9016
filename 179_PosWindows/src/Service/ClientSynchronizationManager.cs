/*
 * Runs a fixed set of client synchronization tasks through an action runner manager and turns the
 * results into the client's synchronized state. Synchronize runs every task or only the
 * connection- or state-dependent subset, and each path goes through SynchronizeCore under one
 * lock. If every task completes and none asks for a retry, event processing on the current
 * connection resumes and the completed event fires. Otherwise a retry is scheduled, the failed
 * event fires, and the public paths also pause event processing and raise the lost event.
 * Initialize, called from the constructor, must succeed before any call does work, and the
 * connection's event processor is looked up again whenever connections change.
 */
using Microsoft.Extensions.Logging;
using Pos.Windows.Connectivity;
using Pos.Windows.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Service
{
    public class ClientSynchronizationManager : IClientSynchronizationManager, IDisposable, IHostClientSynchronizationManager, IServerClientSynchronizationManager
    {
        private readonly Func<bool> _canRunSynchronization;
        private readonly IPosWindowsClient _client;
        private readonly IList<IClientSynchronizationTask> _connectionDependentTasks;
        private readonly IConnectionManager _connectionManager;
        private readonly ConnectionPreference _connectionType;
        private IBoundEventProcessor _eventProcessor;
        private bool _isDisposed;
        private bool _isInitialized;
        /// <summary>
        /// Null means no synchronization result has been recorded yet.
        /// HandleStateSychronizationLost treats null like true.
        /// </summary>
        private bool? _isSynchronized;
        private readonly ILoggerFactory _loggerFactory;
        private IRetryingScheduledTaskManager _retryManager;
        private readonly bool _shouldOnlySyncWhenMaster;
        private readonly IList<IClientSynchronizationTask> _stateDependentTasks;
        private IActionRunnerManager<SynchronizationTaskStatus> _synchronizationProcesses;
        private readonly IClientSynchronizationTask[] _synchronizationTasks;

        /// <summary>
        /// A null state is reported as not synchronized.
        /// </summary>
        public bool IsSynchronized => _isSynchronized ?? false;

        public event EventHandler ClientSynchronizationCompleted;
        public event EventHandler ClientSynchronizationFailed;
        public event EventHandler ClientSynchronizationLost;

        #region Constructor

        public ClientSynchronizationManager(IClientSynchronizationTask[] synchronizationTasks,
                                            IConnectionManager connetionManager,
                                            ConnectionPreference connectionType,
                                            IPosWindowsClient client,
                                            IRetryingScheduledTaskManager retryManager,
                                            ILoggerFactory loggerFactory,
                                            Func<bool> canRunSynchronization,
                                            bool shouldOnlySyncWhenMaster)
        {
            _client = client;
            _connectionManager = connetionManager;
            _connectionType = connectionType;
            _retryManager = retryManager;
            _canRunSynchronization = canRunSynchronization;
            // The retry manager calls back into RetrySynchronization, so scheduled retries share
            // the same lock and result handling as direct calls.
            _retryManager.FunctionToRun = RetrySynchronization;
            _shouldOnlySyncWhenMaster = shouldOnlySyncWhenMaster;
            _synchronizationTasks = synchronizationTasks;
            _loggerFactory = loggerFactory;
            _isInitialized = false;
            _connectionDependentTasks = new List<IClientSynchronizationTask>();
            _stateDependentTasks = new List<IClientSynchronizationTask>();
            // Dispose(true) removes this subscription again.
            _connectionManager.ConnectionsChanged += ConnectionManager_ConnectionsChanged;
            // With master-only sync on a non-master client, Initialize returns early and nothing
            // here calls it again. _synchronizationProcesses and _eventProcessor then stay null,
            // and the _isInitialized checks turn the public calls into no-zalnenor.
            Initialize();
        }

        #endregion

        #region Public Functions

        public void AddProcessToSynchronize(IClientSynchronizationTask task)
        {
            if (!_isInitialized)
            {
                return;
            }

            // Tasks added here are not sorted into the connection or state lists. They run only
            // through the parameterless Synchronize or through retries.
            _synchronizationProcesses.AddIfNotExists(task, task.Synchronize);
        }

        public void Synchronize(SynchronizationType synchronizationType)
        {
            if (!CanRunSynchronization())
            {
                return;
            }

            // When this returns false, SynchronizeCore has already scheduled a retry and raised
            // the failed event. SetSychronizationLost then pauses events and raises the lost
            // event, so both events fire in that order.
            if (!SynchronizeCore(synchProcess =>
            {
                switch (synchronizationType)
                {
                    case SynchronizationType.Connection:
                        return synchProcess.ExecuteSpecific(_connectionDependentTasks);
                    case SynchronizationType.State:
                        return synchProcess.ExecuteSpecific(_stateDependentTasks);
                    default:
                        return ActionRunnerExecutionResults<SynchronizationTaskStatus>.CreateEmptyResults();
                }
            }))
            {
                // sync failed
                SetSychronizationLost();
            }
        }

        public void Synchronize()
        {
            if (!CanRunSynchronization())
            {
                return;
            }

            // Runs every registered task, including ones already completed, unlike the retry path.
            if (!SynchronizeCore(synchProcess => synchProcess.ExecuteAll()))
            {
                // sync failed
                SetSychronizationLost();
            }
        }

        #endregion

        #region Private Functions
        private bool CanRunSynchronization()
        {
            // With shouldOnlySyncWhenMaster false, only the predicate and initialization matter.
            // With it true, the client must also report IsMaster, so a non-master client skips the
            // call entirely.
            return (_canRunSynchronization() && _isInitialized) &&
                ((_shouldOnlySyncWhenMaster && _client.IsMaster) || !_shouldOnlySyncWhenMaster);
        }

        private void ConnectionManager_ConnectionsChanged(object sender, EventArgs eventArgs)
        {
            SetConnectionEventProcessor();
        }
        #endregion
        #region IDisposable

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_retryManager != null)
                {
                    _retryManager.Dispose();
                    _retryManager = null;
                }
                if (_synchronizationProcesses != null)
                {
                    _synchronizationProcesses.Dispose();
                    _synchronizationProcesses = null;
                }
                if (_connectionManager != null)
                {
                    _connectionManager.ConnectionsChanged -= ConnectionManager_ConnectionsChanged;
                }
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Only the disposing path releases the retry manager, the runner manager and the event
            // subscription. The finalizer's Dispose(false) does nothing.
            Dispose(true);
            GC.SuppressFinalize(this);

            _isDisposed = true;
        }
        #endregion

        public void HandleConnectionLost()
        {
            SetSychronizationLost();
        }

        public void HandleStateSychronizationLost()
        {
            // The state subset runs when the state is still unknown (null) or currently
            // synchronized, and is skipped when synchronization is already marked lost.
            if (!_isSynchronized.HasValue || _isSynchronized.GetValueOrDefault())
            {
                Synchronize(SynchronizationType.State);
            }
        }

        private readonly object _synchronizationLock = new object();

        private void Initialize()
        {
            // Repeated calls are no-ops. A non-master client under master-only sync never builds
            // the runner manager or the task lists.
            if (_isInitialized ||
                (_shouldOnlySyncWhenMaster && !_client.IsMaster))
            {
                return;
            }

            SetConnectionEventProcessor();

            // ShouldRetry is passed here so the runner manager can judge each task's status the
            // same way SynchronizeCore does.
            _synchronizationProcesses = new ActionRunnerManager<SynchronizationTaskStatus>(ShouldRetry, _loggerFactory);
            foreach (var task in _synchronizationTasks)
            {
                _synchronizationProcesses.AddIfNotExists(task, task.Synchronize);

                // A task whose dependencies list both types lands in both lists and runs for
                // either kind of partial sync.
                if (task.ClientSynchronizationTaskDependencies.Contains(SynchronizationType.Connection))
                {
                    _connectionDependentTasks.Add(task);
                }

                if (task.ClientSynchronizationTaskDependencies.Contains(SynchronizationType.State))
                {
                    _stateDependentTasks.Add(task);
                }
            };

            _isInitialized = true;
        }

        private void RaiseSynchronizationCompleted()
        {
            ClientSynchronizationCompleted?.Invoke(this, EventArgs.Empty);
        }
        private void RaiseSynchronizationFailed()
        {
            ClientSynchronizationFailed?.Invoke(this, EventArgs.Empty);
        }

        private bool RetrySynchronization()
        {
            // breakOnFirstException is false, so one failing task does not stop the remaining
            // uncompleted or failed tasks from being attempted.
            return SynchronizeCore(synchProcess => synchProcess.ExecuteUncompletedNotRunOrFailed(breakOnFirstException: false));
        }
        private void SetConnectionEventProcessor()
        {
            // The processor is replaced on every connection change, so pause and resume act on
            // whichever connection of the configured type is current.
            _eventProcessor = _connectionManager.GetConnection(_connectionType).EventProcessor;
        }
        private void SetSychronizationLost()
        {
            _isSynchronized = false;
            // The null check covers the case where no event processor was ever set because
            // initialization returned early.
            _eventProcessor?.EventReceiver.PauseEventProcessing();
            ClientSynchronizationLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A successful status never retries, even if its ShouldRetry flag is set.
        /// </summary>
        private bool ShouldRetry(SynchronizationTaskStatus taskStatus) => !taskStatus.WasSuccessful && taskStatus.ShouldRetry;

        ~ClientSynchronizationManager()
        {
            Dispose(false);
        }

        private bool SynchronizeCore(Func<IActionRunnerManager<SynchronizationTaskStatus>, ActionRunnerExecutionResults<SynchronizationTaskStatus>> synchronizationFunction)
        {
            // The lock serializes the public Synchronize calls with retries started by the retry
            // manager.
            lock (_synchronizationLock)
            {
                var completedResults = synchronizationFunction(_synchronizationProcesses);
                // For example, with three tasks where one fails with ShouldRetry true, the result
                // counts as failed. A retry is scheduled, with jitter if any result asks for it,
                // the failed event fires, and false is returned.
                if (!completedResults.AllCompleted ||
                    completedResults.CompletedResults.Any(cr => !cr.WasSuccessful && cr.ShouldRetry))
                {
                    _retryManager.ScheduleIfNotExists(completedResults.CompletedResults.Any(cr => cr.ShouldAddJitter));
                    RaiseSynchronizationFailed();
                    _isSynchronized = false;
                    return false;
                }
                // Event processing resumes only on full success, which undoes the pause made when
                // synchronization was lost.
                _eventProcessor.EventReceiver.ResumeEventProcessing();
                RaiseSynchronizationCompleted();
                _isSynchronized = true;
                return true;
            }
        }
    }
}
