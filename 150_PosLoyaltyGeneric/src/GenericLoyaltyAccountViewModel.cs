namespace Pos.Loyalty.Generic
{
    using System.Collections.Generic;

    /// <summary>
    /// Class to hold loyalty account state for wpf plugins
    /// </summary>
    public class GenericLoyaltyAccountViewModel
    {
        /// <summary>
        /// These properties are bound to the offer list dialog; GiftCardNumber is a field and so is
        /// shown from code instead.
        /// </summary>
        public decimal PointBalance { get; set; }

        public string CustomerName { get; set; }

        public string GiftCardNumber;

        public long CustomerId { get; set; }

        /// <summary>
        /// May be null; the offer list dialog then shows its empty message.
        /// </summary>
        public List<GenericRewardViewModel> Offers { get; set; }

        public bool SupportsEnterRewardCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a customer may use more than one reward.
        /// </summary>
        public bool SupportsRedeemingMultipleRewards { get; set; }
    }
}
