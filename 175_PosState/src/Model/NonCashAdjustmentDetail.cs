/*
 * Holds a surcharge id, an order surcharge id and a non-cash adjustment amount.
 */
namespace Pos.State.Model
{
    public class NonCashAdjustmentDetail
    {
        public int SurchargeId { get; set; }
        public decimal NonCashAdjustmentAmount { get; set; }
        public int OrderSurchargeId { get; set; }
    }
}
