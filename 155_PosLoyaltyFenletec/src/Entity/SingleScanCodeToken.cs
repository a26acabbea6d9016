/*
 * Six token kinds, numbered 0 (PaymentType) to 5 (CardType) by order.
 */
namespace Pos.Loyalty.Fenletec.Entity
{
    public enum SingleScanCodeToken
    {
        PaymentType,
        PaymentToken,
        TipAmount,
        Email,
        CardNumber,
        CardType
    }
}
