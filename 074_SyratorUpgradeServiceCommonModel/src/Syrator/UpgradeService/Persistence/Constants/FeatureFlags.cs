/*
 * Holds the key strings of two maintenance-service feature flags, one for upgrades and one for
 * self-upgrade.
 */
namespace Syrator.UpgradeService.Persistence.Constants
{
    public class FeatureFlags
    {
        public const string SyratorMaintenanceUpgradeFeatureFlagKey = "InStore.UseSyratorMaintenanceServiceForUpgrades";
        public const string SyratorMaintenanceSelfUpgradeFeatureFlagKey = "InStore.SyratorMaintenanceServicePerformsSelfUpgrade";
    }
}
