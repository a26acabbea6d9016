namespace Pos.ExternalPayments
{
    /// <summary>
    /// Outcome of an unsolicited scan sale. The check total changes by TipAmount minus
    /// DiscountAmount; for example a tip of 2.00 and discount of 5.00 lowers the check by 3.00,
    /// separate from AuthorizedAmount.
    /// </summary>
    public class SaleResult
    {
        /// <summary>
        /// The actual amount authorized by the tender.
        /// </summary>
        public decimal AuthorizedAmount { get; }

        /// <summary>
        /// The actual amount by which the check total should be reduced as a result of this authorization.
        /// </summary>
        public decimal DiscountAmount { get; }

        /// <summary>
        /// The actual amount that the check total should be increased as a result of this authorization.
        /// </summary>
        public decimal TipAmount { get; }

        public SaleResult(decimal authorizedAmount, decimal discountAmount, decimal tipAmount)
        {
            AuthorizedAmount = authorizedAmount;
            DiscountAmount = discountAmount;
            TipAmount = tipAmount;
        }
    }
}
