using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Windows.Enums;
using Syrator.Services;
using Pos.Windows.Service;
using Pos.Clients;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Tracks the synchronization status and failures for the terminal
    /// </summary>
    public class SynchronizationStatusTracker
    {
        /// <summary>
        /// Lock object
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Dictionary of failures
        /// </summary>
        private IDictionary<ClientSynchronizationTaskFailureReasons, DateTime> _failures
            = new Dictionary<ClientSynchronizationTaskFailureReasons, DateTime>();

        /// <summary>
        /// Flag to track if the server has said we are out of sync or not
        /// </summary>
        private bool? _isLocallySynchronized;

        /// <summary>
        /// Gets whether we have failures
        /// </summary>
        public bool HasFailures
        {
            // The failure dictionary is read here without the lock.
            get { return _failures.Count > 0; }
        }

        /// <summary>
        /// Gets the synchronization status
        /// </summary>
        public SynchronizationStatus SynchronizationStatus
        {
            get
            {
                // Any recorded failure outranks the server's in-sync flag.
                if (HasFailures)
                {
                    return SynchronizationStatus.SynchronizationFailure;
                }

                if (_isLocallySynchronized.HasValue)
                {
                    if (!_isLocallySynchronized.Value)
                    {
                        return SynchronizationStatus.Unsynchronized;
                    }

                    return SynchronizationStatus.Synchronized;
                }

                return SynchronizationStatus.Unknown;
            }
        }

        /// <summary>
        /// Tracks a failure with the specified <see cref="ClientSynchronizationTaskFailureReasons"/>
        /// </summary>
        /// <param name="failureReason">The failure reason.</param>
        public void FailureOccurred(ClientSynchronizationTaskFailureReasons failureReason)
        {
            lock (_lock)
            {
                // Only the first failure for a reason is timed and reported; repeats keep the
                // first time and do not notify again.
                if (!_failures.ContainsKey(failureReason))
                {
                    _failures.Add(failureReason, DateTime.Now);

                    UpdateTerminalStatusService();
                }
            }
        }

        /// <summary>
        /// Restores the failure with the given original failure reason
        /// </summary>
        /// <param name="originalFailureReason">The original failure reason.</param>
        public void FailureRestored(ClientSynchronizationTaskFailureReasons originalFailureReason)
        {
            lock (_lock)
            {
                if (_failures.ContainsKey(originalFailureReason))
                {
                    _failures.Remove(originalFailureReason);

                    UpdateTerminalStatusService();
                }
            }
        }

        private void UpdateTerminalStatusService()
        {
            SynchronizationStatus status = SynchronizationStatus;
            // Resolved on each call and skipped if not registered, so tracking still works before
            // the status service exists.
            ITerminalStatusService statusService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ITerminalStatusService>(false);
            if (statusService == null)
            {
                return;
            }

            if (status == SynchronizationStatus.Synchronized)
            {
                // Success clears only the SynchronizationFailure or Unknown states; other statuses are left
                // untouched.
                if (statusService.CurrentStatus == ClientStatus.SynchronizationFailure || statusService.CurrentStatus == ClientStatus.Unknown)
                {
                    statusService.HandleSynchronizationSuccess();
                }
            }

            if (status == SynchronizationStatus.SynchronizationFailure)
            {
                // Failure is reported only once while the status stays SynchronizationFailure.
                if (statusService.CurrentStatus != ClientStatus.SynchronizationFailure)
                {
                    statusService.HandleSynchronizationFailure();
                }
            }
        }

        /// <summary>
        /// Updates local synchronization
        /// </summary>
        /// <param name="isSynchronized">True if we are synchronized with the server</param>
        public void UpdateLocalSynchronization(bool isSynchronized)
        {
            lock (_lock)
            {
                _isLocallySynchronized = isSynchronized;

                if (isSynchronized)
                {
                    // Being in sync clears every failure except EventUnprocessed, which has to be
                    // cleared separately through FailureRestored.
                    _failures = _failures.Where(i => i.Key == ClientSynchronizationTaskFailureReasons.EventUnprocessed).ToDictionary(i => i.Key, i => i.Value);

                    UpdateTerminalStatusService();
                }
            }
        }
    }
}
