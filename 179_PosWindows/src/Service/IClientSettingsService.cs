namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for updating the client settings.
    /// </summary>
    public interface IClientSettingsService
    {
        /// <summary>
        /// Updates whether the terminal is self sufficient.
        /// </summary>
        /// <param name="isSelfSufficient">The value to store.</param>
        void UpdateIsSelfSufficient(bool isSelfSufficient);
    }
}
