using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Extensions
{
    public static class UpgradeDetailsExtensions
    {
        /// <summary>
        /// A patch carries the id the upgrade service gave it; an installer has none.
        /// </summary>
        public static bool IsPatch(this UpgradeDetails upgradeDetails) => upgradeDetails.PatchId > 0;

        /// <summary>
        /// The same software, patch and version; versions are compared with the version utility
        /// when one is given (so "1.2" equals "1.2.0"), else as text.
        /// </summary>
        public static bool AreEqual(this UpgradeDetails upgradeDetails, UpgradeDetails other, IVersionUtility versionUtility = null)
        {
            if (other == null)
            {
                return false;
            }

            var versionsEqual = versionUtility?.AreVersionsEqual(upgradeDetails.Version, other.Version)
                                ?? string.Equals(upgradeDetails.Version, other.Version);

            return upgradeDetails.TerminalType == other.TerminalType && upgradeDetails.PatchId == other.PatchId && versionsEqual;
        }
    }
}
