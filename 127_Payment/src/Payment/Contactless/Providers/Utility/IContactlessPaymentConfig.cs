/*
 * Exposes the contactless payment configuration options through one read-only Value property.
 */
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers.Utility
{
    public interface IContactlessPaymentConfig
    {
        ContactlessPaymentConfigOptions Value { get; }
    }
}
