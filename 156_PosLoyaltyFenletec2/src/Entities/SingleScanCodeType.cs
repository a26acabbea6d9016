/*
 * Kinds of payment or identity a single-scan code can carry.
 */
namespace Pos.Loyalty.Fenletec2.Entities
{
    public enum SingleScanCodeType
    {
        PaypalBA,
        CreditCard,
        GiftCard,
        Recurring,
        Native,
        Gift,
        Fenletec
    }
}
