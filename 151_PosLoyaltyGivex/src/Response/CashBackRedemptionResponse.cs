/*
 * Result of a Givex cash-back redemption; it adds nothing to the base response.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class CashBackRedemptionResponse : GivexLoyaltyResponse
    {
    }
}
