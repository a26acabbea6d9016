/*
 * Computes one tax against a collection of taxable items, told whether the sale is a refund.
 */
namespace Pos.State.Ordering.Calculation
{
    public interface ITaxAmountCalculator
    {
        void Calculate(Tax tax, bool isRefund, TaxableItemCollection taxableItemCollection);
    }
}
