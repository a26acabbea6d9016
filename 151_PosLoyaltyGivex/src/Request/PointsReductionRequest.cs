/*
 * Mirrors IssuePointsRequest with an amount, units, a promo code and item lines, but it never adds
 * points outright. It implements IPointsReversibleRequest like the other points requests.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Takes back the points a refunded spend earned; the amount is negative.
    /// </summary>
    public class PointsReductionRequest : GivexLoyaltyRequest, IPointsReversibleRequest
    {
        public PointsReductionRequest(string userId, string password, string givexNumber, decimal amount, decimal units,
            string promoCode, List<SkuDefinition> skus)
            : base(userId, password, givexNumber)
        {
            Amount = amount;
            Units = units;
            PromoCode = promoCode;
            Skus = skus;
        }

        public override string Method => "PointsReduction";

        public decimal Amount { get; }

        public decimal Units { get; }

        /// <summary>
        /// Always 0, because this request takes no points argument, unlike IssuePointsRequest.
        /// </summary>
        public decimal Points => 0m;

        public string PromoCode { get; }

        public List<SkuDefinition> Skus { get; }
    }
}
