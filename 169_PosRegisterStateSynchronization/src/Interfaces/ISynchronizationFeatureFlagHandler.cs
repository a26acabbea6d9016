using Syrator.FeatureFlags.Abstractions;
using Pos.Windows;

namespace Pos.Register.StateSynchronization.Interfaces
{
    /// <summary>
    /// Contract providing the interface for a feature flag handler.
    /// This is responsible for installing or loading and configuring the feature flag service. 
    /// </summary>
    public interface ISynchronizationFeatureFlagHandler
    {
        /// <summary>
        /// Must run before any flag query. Both arguments are required and a null argument throws
        /// ArgumentNullException.
        /// </summary>
        void Initialize(IFeatureFlagValueService inStoreFeatureFlagService, IPosWindowsClient posWindowsClient);

        /// <summary>
        /// Disable Server Synchronization Mechanism for STD and SICo
        /// </summary>
        bool DisableServerSynchronization();

        /// <summary>
        /// Enable the ISFS EventPublisher
        /// </summary>
        bool EnableIsfsEventPublisher();

        /// <summary>
        /// These return false while the feature flag service is uninitialized, except where a
        /// master-role check dereferences the windows client.
        /// </summary>
        bool DisableCentralStateSignature();

        bool DisableEndOfDayRetryWorker();

        bool EnableIsfsJournalHydration();

        bool EnableImportingJournalsFromIsfs();

        bool IsPrimaryAndValidFeatureFlagCombination();
    }
}
