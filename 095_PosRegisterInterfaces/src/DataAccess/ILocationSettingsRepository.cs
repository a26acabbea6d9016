using System;
using Pos.Settings;

namespace Pos.Register.Interfaces.DataAccess
{
    /// <summary>
    /// Stores location settings as XML together with a version number and the employee domain
    /// timestamp.
    /// </summary>
    public interface ILocationSettingsRepository
    {
        /// <summary>
        /// Returns the parsed settings and hands back the raw XML through the out parameter as
        /// well.
        /// </summary>
        ILocationSettings GetSettings(out string xml);

        /// <summary>
        /// Gets the Location Settings Version
        /// </summary>
        LocationSettingsVersion GetSettingsVersion();

        /// <summary>
        /// Inserts DB field based on settings version in the given settings
        /// </summary>
        /// <param name="employeeDomainLastUpdated"> Pass only if not null already set correct DateTime value</param>
        void UpsertSettings(ILocationSettings settings, DateTime? employeeDomainLastUpdated);

        /// <summary>
        /// Inserts DB field based on settings version in the given settings
        /// </summary>
        void UpsertSettings(ILocationSettings settings);

        /// <summary>
        /// Updates the GroupLocationNumber of LocationSettings to the given value
        /// </summary>
        void UpdateGroupLocationNumberLocationSettings(Int32 groupLocationNumber);
    }
}
