/*
 * Builds a Givex reward redemption for a given number of points, optionally with the spend amount,
 * units and item lines behind it. It implements IPointsReversibleRequest like the issue and
 * reduction requests.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Spends points from the account.
    /// </summary>
    public class RedeemRewardsRequest : GivexLoyaltyRequest, IPointsReversibleRequest
    {
        public RedeemRewardsRequest(string userId, string password, string givexNumber, decimal points,
            decimal? amount, decimal? units, List<SkuDefinition> skus)
            : base(userId, password, givexNumber)
        {
            Points = points;
            // A missing amount or unit count becomes 0. For example, a redemption of 500 points
            // with no amount sends Amount 0 and Units 0.
            Amount = amount ?? 0m;
            Units = units ?? 0m;
            Skus = skus;
        }

        public override string Method => "RedeemRewards";

        public decimal Amount { get; }

        public decimal Units { get; }

        public decimal Points { get; }

        public List<SkuDefinition> Skus { get; }
    }
}
