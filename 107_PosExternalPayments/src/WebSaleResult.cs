namespace Pos.ExternalPayments
{
    /// <summary>
    /// Outcome of a web sale, which reports only the authorized amount with no discount or tip.
    /// </summary>
    public class WebSaleResult
    {
        private readonly decimal _authorizedAmount;

        /// <summary>
        /// The actual amount authorized by the tender.
        /// </summary>
        public decimal AuthorizedAmount => _authorizedAmount;

        public WebSaleResult(decimal authorizedAmount)
        {
            _authorizedAmount = authorizedAmount;
        }
    }
}
