/*
 * Contract that resolves provider-side settings from generic contactless settings.
 */
using Payment.Contactless.Core.Settings;
using Payment.Contactless.Providers.Settings;

namespace Payment.Contactless.Core.Mapping
{
    public interface IContactlessSettingsMapping
    {
        IProviderSettings MapProviderSettings(IContactlessSettings contactlessSettings);
    }
}
