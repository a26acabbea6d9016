/*
 * Carries one non-cash adjustment: its surcharge id, its order surcharge id, the adjustment amount
 * and the applicable amount.
 */
namespace Payment.Common.Models
{
    public class NonCashAdjustmentDetail
    {
        public int SurchargeId { get; set; }
        public decimal NonCashAdjustmentAmount { get; set; }
        public int OrderSurchargeId { get; set; }
        public decimal NonCashApplicableAmount { get; set; }
    }
}
