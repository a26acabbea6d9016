using System;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Raised after a payment adjustment; the payment detail holds the deltas that were applied.
    /// </summary>
    public class PaymentAdjustedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the event time.
        /// </summary>
        public DateTime EventTime { get; }

        /// <summary>
        /// Gets the order identifier.
        /// </summary>
        public long OrderId { get; }

        /// <summary>
        /// Gets the payment detail.
        /// </summary>
        public PaymentDetail PaymentDetail { get; }

        /// <summary>
        /// Gets the payment identifier.
        /// </summary>
        public int PaymentId { get; set; }

        /// <summary>
        /// Throws if the payment detail is null; the identifiers are stored as given.
        /// </summary>
        public PaymentAdjustedEventArgs(long orderId, int paymentId, PaymentDetail paymentDetail, DateTime eventTime)
        {
            this.OrderId = orderId;
            this.PaymentId = paymentId;
            this.PaymentDetail = Guard.ArgumentNotNull(paymentDetail, nameof(paymentDetail));
            this.EventTime = eventTime;
        }
    }
}
