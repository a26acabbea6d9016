using Pos.Windows.Interfaces;
using System;
using Pos.Settings;
using Pos.Windows.Tasks;

namespace Pos.Register.Service
{
    /// <summary>
    /// Manages the synchronization and persistence of location settings data.
    /// </summary>
    public interface ILocationSettingsService : INeedInitializationAfterConnectionAttempted, IClientSynchronizationTask
    {
        /// <summary>
        /// Raised once location settings have been loaded.
        /// </summary>
        event EventHandler LocationSettingsInitialized;

        /// <summary>
        /// Initially retrieves settings from the server and prepares the repository to respond with changes.
        /// </summary>
        ILocationSettings LoadFromLocalStore();

        /// <summary>
        /// Refreshes settings with the latest data from the domain and store-level persistence layers.
        /// </summary>
        /// <returns>
        /// The merged settings data that has the latest data.
        /// </returns>
        ILocationSettings LoadWithChanges();

        /// <summary>
        /// Promotes a specified set of location settings to be used by the entire location domain.
        /// </summary>
        /// <param name="settingsId">
        /// The identifier of the stored candidate location settings that are to be promoted to the parent domain.
        /// </param>
        void Promote(Guid settingsId);

        /// <summary>
        /// Saves the merged settings produced by LoadWithChanges.
        /// </summary>
        void SaveSettingsWithChanges();
    }
}
