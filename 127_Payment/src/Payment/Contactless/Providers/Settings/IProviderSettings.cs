using System;

namespace Payment.Contactless.Providers.Settings
{
    /// <summary>
    /// LocationId decides which site's settings GetProviderSettings returns.
    /// </summary>
    public interface IProviderSettings
    {
        Guid LocationId { get; set; }

        /// <summary>
        /// Gets the Provider settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>T</returns>
        T GetProviderSettings<T>() where T : class;
    }
}
