/*
 * Carries a cancelled future order, which must not be null, together with its business date and
 * the time of the cancellation event.
 */
using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class FutureOrderCancelledEventArgs : EventArgs
    {
        public DateTime BusinessDate { get; }

        public DateTime EventTime { get; }

        public Order Order { get; }

        public FutureOrderCancelledEventArgs(DateTime businessDate, Order order, DateTime eventTime)
        {
            this.BusinessDate = businessDate;
            this.Order = Guard.ArgumentNotNull(order, nameof(order));
            this.EventTime = eventTime;
        }
    }
}
