using System;
using System.Runtime.CompilerServices;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Register.StateSynchronization.Interfaces;

namespace Pos.Register.StateSynchronization.Services
{
    /// <summary>
    /// This class handles all the feature flags indicators for the synchronization
    /// Only exposes bool indicators <see cref="ISynchronizationFeatureFlagHandler"/>
    /// </summary>
    public class SynchronizationFeatureFlagHandler : ISynchronizationFeatureFlagHandler
    {
        private IFeatureFlagValueService _featureFlagService;

        private IPosWindowsClient _posWindowsClient;

        private bool _isDisposed;
        private ILogger _logger;

        private bool _hasSdfInitialized;
        public bool HasSdfInitialized { get { return _hasSdfInitialized; } }

        /// <summary>
        /// Public delegate so the connection check can be replaced. The default counts a virtual
        /// primary connection as connected.
        /// </summary>
        public Func<bool> IsConnectedToServiceHost = () => PosWindowsClient.Instance.PrimaryConnection.IsConnectedToServiceHost || PosWindowsClient.Instance.PrimaryConnection.UseVirtual;

        public SynchronizationFeatureFlagHandler(
            ILogger<ISynchronizationFeatureFlagHandler> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Contract required to initialize the FeatureFlag Handler this Handler has no entities or models
        /// </summary>
        /// <param name="inStoreFeatureFlagService"></param>
        /// <param name="windowsClient"></param>
        public void Initialize(IFeatureFlagValueService inStoreFeatureFlagService, IPosWindowsClient windowsClient)
        {
            _posWindowsClient = windowsClient ?? throw new ArgumentNullException(nameof(windowsClient));
            _featureFlagService = inStoreFeatureFlagService ?? throw new ArgumentNullException(nameof(inStoreFeatureFlagService));
        }

        /// <summary>
        /// This method won't really execute because the Register current feature flag implementation
        /// doesn't have subscription listener for updates. 
        /// </summary>
        private void OnFeatureFlagsUpdated(object sender, EventArgs args)
        {
            // In order to subscribe to any FeatureFlag changes an implementation 
            // would only be doable via:
            // -- Live Subscriptions
            // -- Polling mechanism to check for changes and invoke the changed event
        }

        #region IFeatureFlagHandler Implementation

        /// <summary>
        /// ISFS sync has 2 behaviours.
        /// 1)SyncWith ISFS AND SHost ON, or 
        /// 2)SyncWith ISFS AND SHost OFF
        /// </summary>
        private bool IsSyncWithIsfsOn ()
        {
            // Either flag alone turns ISFS synchronization on.
            return IsSyncWithServiceHostOff () || IsSyncWithISFS_and_ServiceHostOn();
        }

        private bool IsSyncWithServiceHostOff ()
        {
            // Every flag read falls back to false when the feature flag service has not been
            // initialized or the flag has no value.
            return _featureFlagService?.GetValue("Register.EnableStateSynchronizationWithoutServiceHost") ?? false;
        }

        private bool IsSyncWithISFS_and_ServiceHostOn ()
        {
            return _featureFlagService?.GetValue("Register.EnableSynchronizeStateWithISFSAndServiceHost") ?? false;
        }

        private bool IsJournalEntriesFromInStoreFrontendServiceOn ()
        {
            return _featureFlagService?.GetValue("Register.EnableRetrievingJournalEntriesFromISFS") ?? false;
        }

        /// <summary>
        /// Returns its input unchanged so each public check can log and return in one step.
        /// CallerMemberName fills in the calling method's name.
        /// </summary>
        private bool LogResult (bool result, [CallerMemberName] string caller = null)
        {
            if (caller == null)
            {
                _logger.LogDebug($"StateSynchronization.{nameof (SynchronizationFeatureFlagHandler)} Null?:{result}");
                return result;
            }

            _logger.LogDebug($"StateSynchronization.{nameof (SynchronizationFeatureFlagHandler)} {caller}:{result}");
            return result;
        }

        /// <summary>
        /// Disable Server Synchronization Mechanism for STD and SICo
        /// </summary>
        public bool DisableServerSynchronization ()
        {
            // Both conditions are required: the service host connection must be up and the flag
            // for synchronizing without the service host must be on.
            if (IsConnectedToServiceHost.Invoke () && IsSyncWithServiceHostOff ())
            {
                return LogResult (true);
            }

            return LogResult (false);
        }

        /// <summary>
        /// Enable the ISFS EventPublisher
        /// </summary>
        public bool EnableIsfsEventPublisher ()
        {
            // Only the master terminal publishes events, even when the sync flags are on.
            if (IsSyncWithIsfsOn () && _posWindowsClient.IsMaster)
            {
                return LogResult (true);
            }

            return LogResult (false);
        }

        /// <summary>
        /// Uses the same conditions as DisableServerSynchronization, checked in the opposite order.
        /// </summary>
        public bool DisableCentralStateSignature ()
        {
            if (IsSyncWithServiceHostOff () && IsConnectedToServiceHost.Invoke())
            {
                return LogResult (true);
            }

            return LogResult (false);
        }

        /// <summary>
        /// Depends on the flag alone, regardless of connection state or terminal role.
        /// </summary>
        public bool DisableEndOfDayRetryWorker ()
        {
            if (IsSyncWithServiceHostOff ())
            {
                return LogResult (true);
            }

            return LogResult (false);
        }

        public bool EnableIsfsJournalHydration ()
        {
            if (IsJournalEntriesFromInStoreFrontendServiceOn () && _posWindowsClient.IsMaster)
            {
                return LogResult (true);
            }

            return LogResult (false);
        }

        /// <summary>
        /// Note: - Primary Backup disabled is not allowed for the case Primary and ISFS sync but SHOST is not.
        ///       - This combination makes the journal entries are not pushed to the SHost, thus DB inconsistency between Primary and Backup.
        /// </summary>
        public bool IsPrimaryAndValidFeatureFlagCombination ()
        {
            // Requires master role, the backup primary flag and at least one of the two ISFS sync
            // flags. If Initialize was not called, _posWindowsClient is null and this throws.
            return LogResult (
                _posWindowsClient.IsMaster &&
                 (_featureFlagService?.GetValue("Register.EnableBackupPrimary") ?? false) &&
                 (IsSyncWithServiceHostOff() || IsSyncWithISFS_and_ServiceHostOn()));
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Only drops references; neither service is disposed here because this class does not own
        /// them.
        /// </summary>
        private void Dispose (bool isDisposing)
        {
            if (isDisposing)
            {
                if (_posWindowsClient != null)
                {
                    _posWindowsClient = null;
                }

                if (_featureFlagService != null)
                {
                    _featureFlagService = null;
                }
            }
        }

        /// <summary>
        /// A repeated call is logged but still runs the cleanup again, which is harmless because it
        /// only clears fields.
        /// </summary>
        public void Dispose ()
        {
            // Log a repeated disposal.
            if (_isDisposed)
            {
                _logger.LogError($"Duplicate disposal of " +
                                    $"{nameof (ISynchronizationFeatureFlagHandler)}" +
                                    $" attempted.");
            }

            // Clear the resources
            Dispose (true);

            // Notify dispose is complete
            _isDisposed = true;

            GC.SuppressFinalize (this);
        }

        #endregion

        #region IFFlightControlSwitch

        public bool EnableImportingJournalsFromIsfs()
        {
            // Journal hydration must be on and the backup primary flag must also be set.
            return EnableIsfsJournalHydration() && (_featureFlagService?.GetValue("Register.EnableBackupPrimary") ?? false);
        }

        #endregion
    }
}
