using Pos.Global.Settings;

namespace Pos.Register.Data
{
    /// <summary>
    /// Provides a repository for persisting global settings.
    /// </summary>
    public interface IGlobalSettingsRepository
    {
        /// <summary>
        /// Gets an instance of <see cref="GlobalSettings"/>.
        /// </summary>
        /// <returns>An object of type <see cref="GlobalSettings"/></returns>
        GlobalSettings GetGlobalSettings();

        /// <summary>
        /// Saves the global settings, whether or not a record already exists.
        /// </summary>
        void UpsertGlobalSettings(GlobalSettings globalSettings);
    }
}
