/*
 * Fenletec payment types: PayPal BA and CI variants, and Venmo CI.
 */
namespace Pos.Loyalty.Fenletec2.Constants
{
    public enum Fenletec2PaymentType
    {
        PaypalBA,
        PaypalCI,
        VenmoCI
    }
}
