/*
 * Holds the data of a Givex IssuePoints call: the base class keeps the credentials and card
 * number, and this class adds the spend amount, units, promo code and item lines. It implements
 * IPointsReversibleRequest, as the reduction and redemption requests do.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Accrues points for a spend (amount, units and lines), or adds the given points outright.
    /// </summary>
    public class IssuePointsRequest : GivexLoyaltyRequest, IPointsReversibleRequest
    {
        /// <summary>
        /// Points defaults to 0, so a caller that passes only a spend sends no outright points. The
        /// sku list is stored by reference as given.
        /// </summary>
        public IssuePointsRequest(string userId, string password, string givexNumber, decimal amount, decimal units,
            string promoCode, List<SkuDefinition> skus, decimal points = 0m)
            : base(userId, password, givexNumber)
        {
            Amount = amount;
            Units = units;
            PromoCode = promoCode;
            Skus = skus;
            Points = points;
        }

        public override string Method => "IssuePoints";

        public decimal Amount { get; }

        public decimal Units { get; }

        public decimal Points { get; }

        public string PromoCode { get; }

        public List<SkuDefinition> Skus { get; }
    }
}
