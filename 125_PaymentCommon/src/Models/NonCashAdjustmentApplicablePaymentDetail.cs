/*
 * Holds two non-cash adjustment totals: the applicable payment amount and the amount the
 * adjustment applies to.
 */
namespace Payment.Common.Models
{
    public class NonCashAdjustmentApplicablePaymentDetail
    {
        public decimal TotalApplicablePaymentAmount { get; set; }
        public decimal TotalNonCashAdjustmentApplicableAmount { get; set; }
    }
}
