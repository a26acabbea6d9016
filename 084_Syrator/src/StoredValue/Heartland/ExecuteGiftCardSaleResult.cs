/*
 * Holds the outcome of a gift card sale, full or partial.
 */
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ExecuteGiftCardSaleResult
    {
        #region Declarations
        #endregion Declarations
        public string AuthorizationCode { get; set; }
        /// <summary>
        /// Sale amount minus the split-tender balance due, e.g. 50.00 with 20.00 due gives 30.00.
        /// </summary>
        public decimal AuthorizedAmount { get; set; }
        public decimal? Balance { get; set; }
        public string GatewayTransactionId { get; set; }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
