/*
 * Holds an upgrade's package URL and version; the record is empty only when both are null, empty
 * or whitespace.
 */
namespace Pos.Windows.Entities
{
    public class MaintenanceServiceUpgradeRecord
    {
        public bool IsEmpty => string.IsNullOrWhiteSpace(PackageUrl) && string.IsNullOrWhiteSpace(Version);

        public string PackageUrl { get; set; }

        public string Version { get; set; }
    }
}
