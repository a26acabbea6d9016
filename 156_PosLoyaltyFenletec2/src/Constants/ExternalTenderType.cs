/*
 * External tender kinds, including Fenletec itself.
 */
namespace Pos.Loyalty.Fenletec2.Constants
{
    public enum ExternalTenderType
    {
        CreditCard,
        Venmo,
        Paypal,
        Fenletec
    }
}
