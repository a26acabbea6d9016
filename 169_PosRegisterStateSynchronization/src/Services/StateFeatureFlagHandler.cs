/*
 * Answers which state-synchronization features are on by combining in-store feature flags with
 * whether this register is the master, as IPosWindowsClient reports. Initialize supplies both
 * sources. Until then, and after Dispose, every flag read yields false through the
 * null-conditional call, but any check that reaches _posWindowsClient.IsMaster needs Initialize to
 * have run. Most public checks pass their result through LogResult, which writes it at debug level
 * under the calling method's name.
 */
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Register.StateSynchronization.Services.Interfaces;
using System;
using System.Runtime.CompilerServices;

namespace Pos.Register.StateSynchronization.Services
{
    public class StateFeatureFlagHandler : IStateFeatureFlagHandler
    {
        private IFeatureFlagValueService _featureFlagService;
        private bool _isDisposed;
        private readonly ILogger _logger;
        private IPosWindowsClient _posWindowsClient;

        public StateFeatureFlagHandler(ILogger<IStateFeatureFlagHandler> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool DisableCentralStateSignature(bool isPrimary, bool isHosting)
        {
            // `|` binds tighter than `&&`, so this reads flag && (isPrimary | isHosting): with the
            // flag on, isPrimary false and isHosting true the result is true; with the flag off it
            // is false for any roles.
            if (IsSyncWithServiceHostOff() && isPrimary | isHosting)
            {
                return LogResult(true);
            }
            return LogResult(false);
        }

        public bool DisableEndOfDayRetryWorker()
        {
            if (IsSyncWithServiceHostOff())
            {
                return LogResult(true);
            }
            return LogResult(false);
        }

        public bool DisableServerSynchronization(bool isPrimary, bool isHosting)
        {
            if (IsSyncWithServiceHostOff() && isPrimary | isHosting)
            {
                return LogResult(true);
            }
            return LogResult(false);
        }

        public bool EnableImportingJournalsFromIsfs()
        {
            // Needs hydration (ISFS journal flag plus master) and the backup-primary flag;
            // EnableIsfsJournalHydration logs its own result, so one call writes two debug lines.
            return LogResult(EnableIsfsJournalHydration() && _featureFlagService?.GetValue("Register.EnableBackupPrimary") == true);
        }

        public bool EnableIsfsEventPublisher()
        {
            // IsMaster is read only when the service-host-off flag or the ISFS-and-service-host
            // flag is on.
            if (IsSyncWithIsfsOn() && _posWindowsClient.IsMaster)
            {
                return LogResult(true);
            }
            return LogResult(false);
        }

        public bool EnableIsfsJournalHydration()
        {
            if (IsJournalEntriesFromInStoreFrontendServiceOn() && _posWindowsClient.IsMaster)
            {
                return LogResult(true);
            }
            return LogResult(false);
        }

        public bool EnablePersistenceCommands()
        {
            // Unlike most checks, this result is not logged.
            return IsSyncWithServiceHostOff() && IsJournalEntriesFromInStoreFrontendServiceOn() && _posWindowsClient.IsMaster;
        }
        public bool EnableReorderEventsWhenSyncToServiceHost()
        {
            return _posWindowsClient.IsMaster && _featureFlagService?.GetValue("Register.EnableBackupPrimary") == true;
        }

        /// <summary>
        /// Must run before any check that reaches IsMaster; a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public void Initialize(IFeatureFlagValueService inStoreFeatureFlagService, IPosWindowsClient windowsClient)
        {
            _posWindowsClient = windowsClient ?? throw new ArgumentNullException(nameof(windowsClient));
            _featureFlagService = inStoreFeatureFlagService ?? throw new ArgumentNullException(nameof(inStoreFeatureFlagService));
        }

        private bool IsJournalEntriesFromInStoreFrontendServiceOn()
        {
            return _featureFlagService?.GetValue("Register.EnableRetrievingJournalEntriesFromISFS") == true;
        }

        public bool IsPrimaryAndValidFeatureFlagCombination()
        {
            // Example: on the master with backup-primary on, the result is true if either the
            // service-host-off flag or the ISFS-and-service-host flag is on; a non-master returns
            // false without reading any flag.
            return LogResult(_posWindowsClient.IsMaster && _featureFlagService?.GetValue("Register.EnableBackupPrimary") == true &&
                (IsSyncWithServiceHostOff()
                ||(IsSyncWithISFS_and_ServiceHostOn())
                ));
        }

        public bool IsSendJournalEntriesToSQLServerOn()
        {
            return LogResult(_posWindowsClient.IsMaster && IsSyncWithServiceHostOff() && _featureFlagService?.GetValue("Register.SendJournalEntriesToSQLServer") == true);
        }

        private bool IsSyncWithISFS_and_ServiceHostOn()
        {
            return _featureFlagService?.GetValue("Register.EnableSynchronizeStateWithISFSAndServiceHost") == true;
        }

        private bool IsSyncWithIsfsOn()
        {
            return IsSyncWithServiceHostOff()
                    || IsSyncWithISFS_and_ServiceHostOn();
        }

        public bool IsSyncWithServiceHostOff()
        {
            return _featureFlagService?.GetValue("Register.EnableStateSynchronizationWithoutServiceHost") == true;
        }

        /// <summary>
        /// [CallerMemberName] fills caller with the calling member's name, so caller is null only
        /// when passed explicitly; the result is returned unchanged either way.
        /// </summary>
        private bool LogResult(bool result, [CallerMemberName] string caller = null)
        {
            if (caller == null)
            {
                _logger.LogDebug($"StateSynchronization.SynchronizationFeatureFlagHandler Null?:{result}");
                return result;
            }
            _logger.LogDebug($"StateSynchronization.SynchronizationFeatureFlagHandler {caller}:{result}");
            return result;
        }

        private void OnFeatureFlagsUpdated(object sender, EventArgs args)
        {
        }

        private void Dispose(bool isDisposing)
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

        /// <inheritdoc />
        public void Dispose()
        {
            // A repeated Dispose is logged as an error but still reruns the cleanup, which only
            // resets the two fields to null.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IStateFeatureFlagHandler attempted.");
            }
            
            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
