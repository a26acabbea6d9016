using System;

namespace Pos.Windows.Service
{
    /// <summary>
    /// A POS client settings provider.
    /// </summary>
    public interface IPosClientSettingsProvider
    {
        /// <summary>
        /// Event that gets invoked when the POS client settings are updated.
        /// </summary>
        event EventHandler<EventArgs> SettingsChanged;

        /// <summary>
        /// Gets the POS client settings.
        /// </summary>
        /// <returns></returns>
        PosClientSettings GetSettings();
    }
}
