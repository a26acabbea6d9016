/*
 * Five code kinds, implicitly numbered 0 (PaypalBA) through 4 (ExternalPayment).
 */
namespace Pos.Loyalty.Fenletec.Entity
{
    public enum SingleScanCodeType
    {
        PaypalBA,
        CreditCard,
        GiftCard,
        Recurring,
        ExternalPayment
    }
}
