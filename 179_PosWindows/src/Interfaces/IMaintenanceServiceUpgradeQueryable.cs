using System;
using Pos.Windows.Entities;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// The maintenance service upgrade queryable.
    /// </summary>
    public interface IMaintenanceServiceUpgradeQueryable
    {
        /// <summary>
        /// Gets the latest upgrade record since the specified version.
        /// </summary>
        /// <param name="locationId">
        /// The location id.
        /// </param>
        /// <param name="terminalId">
        /// The terminal id.
        /// </param>
        /// <param name="version">
        /// The version to query.
        /// </param>
        /// <returns>
        /// The <see cref="MaintenanceServiceUpgradeRecord"/>.
        /// </returns>
        MaintenanceServiceUpgradeRecord GetLatestUpgradeRecordSinceVersionAsync(Guid locationId, int terminalId, string version);
    }
}
