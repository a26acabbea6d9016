/*
 * Request-type codes kept as strings, "0" for redemption and "1" for reversal.
 */
namespace Pos.Loyalty.Relevant.Entity
{
    public static class RedeemRewardRequestTypes
    {
        public const string Redemption = "0";
        public const string Reversal = "1";
    }
}
