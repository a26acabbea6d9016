/*
 * Extends the shared client settings provider with a call that returns register-specific settings.
 */
using Pos.Windows.Service;

namespace Pos.Register.Service
{
    public interface IRegisterClientSettingsProvider : IPosClientSettingsProvider
    {
        RegisterClientSettings GetSettings();
    }
}
