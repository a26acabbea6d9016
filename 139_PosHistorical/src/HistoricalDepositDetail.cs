/*
 * Plain holder that joins a HistoricalDeposit to its order id, order total, optional section and
 * optional cancellation time; nothing here serializes it.
 */
using System;

namespace Pos.Historical
{
    public class HistoricalDepositDetail
    {
        public HistoricalDeposit HistoricalDeposit { get; set; }
        public long OrderId { get; set; }
        public decimal OrderTotal { get; set; }
        public int? SectionId { get; set; }
        public DateTimeOffset? FutureOrderCancelledTime { get; set; }
    }
}
