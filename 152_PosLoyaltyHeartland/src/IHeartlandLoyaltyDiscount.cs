/*
 * Pairs a discount id with a point value.
 */
namespace Pos.Loyalty.Heartland
{
    public interface IHeartlandLoyaltyDiscount
    {
        int DiscountId { get; }

        decimal PointValue { get; }
    }
}
