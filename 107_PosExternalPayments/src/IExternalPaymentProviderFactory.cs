/*
 * Creates an external payment provider; the location-settings implementation can return null.
 */
namespace Pos.ExternalPayments
{
    public interface IExternalPaymentProviderFactory
    {
        IExternalPaymentProvider CreateProvider();
    }
}
