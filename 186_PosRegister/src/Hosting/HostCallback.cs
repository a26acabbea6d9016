using Syrator.Foundation.Hosting;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// The hosting register's answer to its host: when the host changes its settings (the Hosting
    /// section), the register's settings file is saved with them.
    /// </summary>
    public class HostCallback : IHostCallback
    {
        private readonly Syrator.Foundation.Settings _settings;

        public HostCallback(Syrator.Foundation.Settings settings)
        {
            _settings = settings;
        }

        public void OnSettingsChanged()
        {
            _settings.Save();
        }
    }
}
