/*
 * Data holder for the open batch's totals, split into credit and debit purchase and return counts
 * and amounts. IProcessCreditCards.BatchSummary fills it, and BatchClose takes it.
 */
namespace Syrator.Credit
{
    /// <summary>
    /// The totals of the processor's open batch.
    /// </summary>
    public class BatchSummary
    {
        public string BatchNumber { get; set; }
        public int BatchItemCount { get; set; }
        /// <summary>
        /// Set on its own; nothing here computes it from the other fields.
        /// </summary>
        public decimal NetBatchTotal { get; set; }
        public int CreditPurchaseCount { get; set; }
        public decimal CreditPurchaseAmount { get; set; }
        public int CreditReturnCount { get; set; }
        public decimal CreditReturnAmount { get; set; }
        public int DebitPurchaseCount { get; set; }
        public decimal DebitPurchaseAmount { get; set; }
        public int DebitReturnCount { get; set; }
        public decimal DebitReturnAmount { get; set; }
    }
}
