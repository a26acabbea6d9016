/*
 * Generic settings: the provider choice, a location id and a typed lookup for the
 * provider-specific section.
 */
using System;

namespace Payment.Contactless.Core.Settings
{
    public interface IContactlessSettings
    {
        Enum.ContactlessProvider ProviderType { get; set; }

        Guid LocationId { get; set; }

        T GetProviderSettings<T>() where T : class;
    }
}
