/*
 * Adjustment kinds for a payment detail; Void has no explicit value and takes 6.
 */
namespace Pos.State.Ordering
{
    public enum PaymentDetailAdjustmentType : byte
    {
        None = 0,
        Initial = 1,
        Adjust = 2,
        Change = 3,
        TransferFrom = 4,
        TransferTo = 5,
        Void
    }
}
