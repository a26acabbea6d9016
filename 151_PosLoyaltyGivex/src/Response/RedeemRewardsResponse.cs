/*
 * Result of a Givex reward redemption; it adds nothing to the base response.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class RedeemRewardsResponse : GivexLoyaltyResponse
    {
    }
}
