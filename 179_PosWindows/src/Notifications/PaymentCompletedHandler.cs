/*
 * Handles MediatR payment-completed notifications by passing only the close-order ones to the
 * payment-device event listener. The listener is fetched from the global service provider when the
 * handler is built. Handling finishes synchronously and returns an already-completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Syrator.Integration.Notifications;
using Syrator.Services;
using MediatR;
using Pos.Windows.Eventing;

namespace Pos.Windows.Notifications
{
    public class PaymentCompletedHandler : INotificationHandler<PaymentCompletedEvent>
    {
        private readonly IPaymentDeviceEventListener _paymentDeviceEventListener;

        public PaymentCompletedHandler()
        {
            _paymentDeviceEventListener = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentDeviceEventListener>(false);
        }

        public Task Handle(PaymentCompletedEvent notification, CancellationToken cancellationToken)
        {
            // Payments that do not close the order raise nothing. The order id is passed to the
            // listener as its string form.
            if (notification.IsCloseOrder)
            {
                _paymentDeviceEventListener.RaiseCloseOrderEvent(notification.OrderId.ToString());
            }

            return Task.CompletedTask;
        }
    }
}
