/*
 * Immutable pair of a discount id and amount; only the constructor assigns the private setters.
 */
namespace Pos.ExternalPayments
{
    public class LookupResult
    {
        public int DiscountId { get; private set; }
        public decimal DiscountAmount { get; private set; }

        public LookupResult(int discountId, decimal discountAmount)
        {
            DiscountId = discountId;
            DiscountAmount = discountAmount;
        }
    }
}
