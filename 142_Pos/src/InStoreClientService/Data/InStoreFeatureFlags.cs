/*
 * Collects feature flag keys as string constants, grouped by a dotted prefix such as Register,
 * InStore or Integrations. The class holds no state and has no methods.
 */
namespace Pos.InStoreClientService.Data
{
    /// <summary>
    /// Each value is const, so it is copied into every compiled caller, and changing a string means
    /// rebuilding those callers too.
    /// </summary>
    public class InStoreFeatureFlags
    {
        public const string SyratorMaintenanceSelfUpgradeFeatureFlagKey = "InStore.SyratorMaintenanceServicePerformsSelfUpgrade";
        public const string SyratorMaintenanceUpgradeFeatureFlagKey = "InStore.UseSyratorMaintenanceServiceForUpgrades";
        /// <summary>
        /// Keys must match with exact case when looked up in the FeatureFlags dictionary
        /// BeginSessionResult builds, because that dictionary uses the default, case-sensitive
        /// comparer.
        /// </summary>
        public const string EnableBeginSessionOverride = "Register.EnableBeginSessionOverride";
        public const string EnableGetFeatureFlags = "InStoreFrontendService.GetFeatureFlags";
        public const string EnableStateSynchronizationWithoutServiceHost = "Register.EnableStateSynchronizationWithoutServiceHost";
        /// <summary>
        /// The name and value differ here: the value reads SynchronizeState rather than
        /// StateSynchronization, so search for the string, not the name.
        /// </summary>
        public const string EnableStateSynchronizationWithISFSAndServiceHost = "Register.EnableSynchronizeStateWithISFSAndServiceHost";
        /// <summary>
        /// The value drops the word State that the constant name contains.
        /// </summary>
        public const string EnableStateRetrievingJournalEntriesFromISFS = "Register.EnableRetrievingJournalEntriesFromISFS";
        /// <summary>
        /// The three migration keys differ only in the letter after 5_0_, so copy them exactly.
        /// </summary>
        public const string Integrations50iMigration = "Integrations.5_0_I_IntegrationsMigration";
        public const string Integrations50jMigration = "Integrations.5_0_J_IntegrationsMigration";
        public const string Integrations50kMigration = "Integrations.5_0_K_IntegrationsMigration";
        public const string IntegrationsCreditMigration = "Integrations.Credit_Migration";
        public const string IntegrationsGiftMigration = "Integrations.Gift_Migration";
        public const string EnableBackupPrimary = "Register.EnableBackupPrimary";
        /// <summary>
        /// The value spells Eod where the name spells EoD; only the value's casing counts at
        /// runtime.
        /// </summary>
        public const string EnableEoDWithOnlyPrimary = "Register.EnableEodWithOnlyPrimary";
        public const string PublishOrderDataToDataStreamFeatureFlagKey = "Register.PublishOrderDataToDataStream";
        public const string EnablePrimaryAlertGeneration = "Register.PrimaryAlertGeneration";
        public const string HighlightUnfulfilledDeferredModifiers = "Register.HighlightUnfulfilledDeferredModifiers";
        public const string UseSignalR = "InStore.UseSignalR";
        public const string SignalRSendMessage = "InStore.SignalRSendMessage";
        public const string SignalRProcessMessage = "InStore.SignalRProcessMessage";
        public const string DisableDeferredModifierPanelNavigationSuppression = "Register.DisableDeferredModifierPanelNavigationSuppression";
        public const string UseSQLiteForLocalDataStorage = "InStore.UseSQLiteForLocalDataStorage";
        public const string SignalRRemoteErrorReporting = "InStore.SignalRRemoteErrorReporting";
        public const string InStoreDirectedEndOfDay = "Register.InStoreDirectedEndOfDay";
        public const string UseOriginalISFSHeartbeatInterval = "Register.UseOriginalISFSHeartbeatInterval";
        /// <summary>
        /// The value refers to a minimum declared tip amount, which the constant's wording does
        /// not.
        /// </summary>
        public const string MustDeclareTips = "Register.EnforceMinimumDeclaredTipAmount";
        /// <summary>
        /// The value is Register.UseAwsUrlOverrides, longer than the constant name suggests.
        /// </summary>
        public const string AwsOverrides = "Register.UseAwsUrlOverrides";
        public const string SendJournalEntriesToSQLServer = "Register.SendJournalEntriesToSQLServer";
    }
}
