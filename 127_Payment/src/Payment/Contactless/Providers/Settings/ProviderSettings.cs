using System;

namespace Payment.Contactless.Providers.Settings
{
    /// <summary>
    /// One provider's own settings section with the location they apply to.
    /// </summary>
    public class ProviderSettings<TSettings> : IProviderSettings where TSettings : class
    {
        private readonly TSettings _settings;

        public ProviderSettings(TSettings settings)
        {
            _settings = settings;
        }

        public Guid LocationId { get; set; }

        public T GetProviderSettings<T>() where T : class
        {
            return _settings as T ?? throw new InvalidCastException("The settings are not of type " + typeof(T).Name);
        }
    }
}
