/*
 * Result of a points reduction: the points removed and the remaining points balance.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class PointsReductionResponse : GivexLoyaltyResponse
    {
        public decimal PointsRemoved { get; set; }

        public decimal PointsBalance { get; set; }
    }
}
