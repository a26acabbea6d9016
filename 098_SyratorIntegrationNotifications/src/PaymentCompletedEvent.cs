/*
 * Data-only MediatR notification carrying an order id and a close-order flag.
 */
using MediatR;

namespace Syrator.Integration.Notifications
{
    public class PaymentCompletedEvent : INotification
    {
        public bool IsCloseOrder { get; set; }
        public long OrderId { get; set; }
    }
}
