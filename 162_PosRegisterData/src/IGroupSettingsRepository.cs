using Pos.InStoreClientService.Data;

namespace Pos.Register.Data
{
    /// <summary>
    /// Provides a repository for persisting group settings.
    /// </summary>
    public interface IGroupSettingsRepository
    {
        /// <summary>
        /// Gets the group settings.
        /// </summary>
        GroupSettings GetGroupSettings();

        /// <summary>
        /// Saves the group settings, whether or not a record already exists.
        /// </summary>
        void UpsertGroupSettings(GroupSettings groupSettings);
    }
}
