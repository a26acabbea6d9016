/*
 * Carries a newly created customer, which must not be null, along with the time of the event.
 */
using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class CustomerCreatedEventArgs : EventArgs
    {
        public Customer Customer { get; }
        public DateTime EventTime { get; }

        public CustomerCreatedEventArgs(Customer customer, DateTime eventTime)
        {
            this.Customer = Guard.ArgumentNotNull(customer, nameof(customer));
            this.EventTime = eventTime;
        }
    }
}
