/*
 * Four prefix kinds, numbered 0 (SSF) to 3 by declaration order.
 */
namespace Pos.Loyalty.Fenletec.Entity
{
    public enum SingleScanCodeTenderKeyPrefix
    {
        SSF,
        SingleScanCode,
        EMVchip,
        MagicStrip
    }
}
