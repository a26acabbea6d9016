using Microsoft.Extensions.Logging;
using Pos.Windows.Service;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's settings (Register.cfg), reloaded when the file changes.
    /// </summary>
    public class RegisterClientSettingsProvider : PosClientSettingsProvider<RegisterClientSettings>, IRegisterClientSettingsProvider
    {
        public RegisterClientSettingsProvider(string fileName, ILogger<RegisterClientSettingsProvider> logger)
            : base(fileName, logger, () => Syrator.Foundation.Settings.Load<RegisterClientSettings>(fileName))
        {
        }
    }
}
