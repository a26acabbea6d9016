/*
 * A narrower view of the non-cash adjustment service. Its CalculateNonCashAdjustmentAmount drops
 * the out surcharge id and applicable amount, and it inherits the enabled flag from
 * INonCashAdjustmentSettings.
 */
namespace Payment.Common.Services.NonCashAdjustment
{
    public interface INonCashAdjustmentServiceWrapper:INonCashAdjustmentSettings
    {
        decimal CalculateNonCashAdjustmentAmount(long orderID, decimal amount);

        bool ValidNonCashAdjustmentSurcharge(int surchargeId);

        bool IsApplyNonCashAdjustmentOnOrder(long orderId, int surchargeId, out decimal amount);

        bool ResetNonCashAdjustmentSurcharge(long orderId);
    }
}
