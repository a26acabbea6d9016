namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// String constants, not an enum, because the values are sent verbatim as discount_type.
    /// </summary>
    public static class DiscountType
    {
        /// <summary>
        /// Redemption code from Fenletec "Card completion" screen.
        ///
        /// They allow banners to be made that offer a subset of the menu free if
        /// you buy another entry from those same menu groups, equal or more expensive
        /// than the other items.
        ///
        /// This redemption works similarly to a us/coupon code, with a response
        /// of might_apply we need to SET_REMEDPTION_CODE over ValidateRemdeption.
        /// </summary>
        public const string CardCompletion = "card_completion";

        /// <summary>
        /// Redemption over payment only, fixed amount:
        ///
        /// Only works for payment redemption, the total payment amount is discounted by some amount.
        ///
        /// discount_amount	Discount amount applicable on receipt	Redemption of discount type percentage or redemption reward based discount type
        ///
        /// Actually combines what here is handled as Redeemable and Reward.
        /// Not sure why this exists and redeemable also does
        /// receipt discount calculations.
        /// </summary>
        public const string DiscountAmount = "discount_amount";

        /// <summary>
        /// Redemption over payment only, percentage:
        ///
        /// Redeemable	Points based redemption, discount can be amount or percentage based	Receipt discount and Redemption of discount type percentage and amount, both among points based redemption
        /// </summary>
        public const string Redeemable = "redeemable";

        /// <summary>
        /// Wire value for a redemption made with a redemption code.
        /// </summary>
        public const string RedemptionCode = "redemption_code";

        /// <summary>
        /// Redemption over menu items only:
        ///
        /// Reward based redemption usage	Only menu item or category based discount can be applied on top of this type of redemption in payment.
        /// </summary>
        public const string Reward = "reward";
    }
}
