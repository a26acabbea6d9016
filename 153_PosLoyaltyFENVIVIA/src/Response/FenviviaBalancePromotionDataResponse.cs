/*
 * Plain data holders for a balance reply. The reply carries points, drink, shower and tire-pass
 * credits, loyalty status, name, gallons to each tier, redeemable and earned or redeemed totals,
 * and optional print lines and promotions.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.FENVIVIA.Response
{
    public class FenviviaPromotions
    {
        public string Description { get; set; }
        public decimal Amount { get; set; }
    }

    public class FenviviaBalancePromotionDataResponse
    {
        public decimal Points { get; set; }
        public decimal DrinkCredits { get; set; }
        public decimal ShowerCredits { get; set; }
        public decimal TirePassCredits { get; set; }
        public string LoyaltyStatus { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public decimal GalsToGold { get; set; }
        public decimal GalsToPlatinum { get; set; }
        public decimal GalsToDiamond { get; set; }
        public decimal MaximumRedeemableAmount { get; set; }
        public decimal PointsEarned { get; set; }
        public decimal PointsRedeemed { get; set; }
        public decimal PointsBalance { get; set; }
        /// <summary>
        /// Neither list is initialized here, so both stay null until assigned.
        /// </summary>
        public List<string> LinesToPrint { get; set; }

        public List<FenviviaPromotions> Promotions { get; set; }
    }
}
