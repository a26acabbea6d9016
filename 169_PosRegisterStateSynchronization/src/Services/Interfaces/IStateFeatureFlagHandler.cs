/*
 * Declares boolean feature-flag queries for state synchronization, plus an Initialize call that
 * supplies the flag value service and Windows client.
 */
using Syrator.FeatureFlags.Abstractions;
using Pos.Windows;

namespace Pos.Register.StateSynchronization.Services.Interfaces
{
    public interface IStateFeatureFlagHandler
    {
        /// <summary>
        /// This query and DisableServerSynchronization take primary and hosting status, so their
        /// answers can differ for different values of those two inputs.
        /// </summary>
        bool DisableCentralStateSignature(bool isPrimary, bool isHosting);
        bool DisableEndOfDayRetryWorker();
        bool DisableServerSynchronization(bool isPrimary, bool isHosting);
        bool EnableImportingJournalsFromIsfs();
        bool EnableIsfsEventPublisher();
        bool EnableIsfsJournalHydration();
        bool EnableReorderEventsWhenSyncToServiceHost();
        bool IsSyncWithServiceHostOff();
        bool EnablePersistenceCommands();
        /// <summary>
        /// None of the query methods takes a flag source, so the sources they read come from this
        /// call.
        /// </summary>
        void Initialize(IFeatureFlagValueService inStoreFeatureFlagService, IPosWindowsClient posWindowsClient);
        bool IsPrimaryAndValidFeatureFlagCombination();
        bool IsSendJournalEntriesToSQLServerOn();
    }
}
