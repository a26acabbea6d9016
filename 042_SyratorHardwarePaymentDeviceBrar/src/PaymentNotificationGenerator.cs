using System.Threading;
using System.Threading.Tasks;
using Syrator.Integration.Notifications;
using Pos.Windows.Notifications;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Tells the register that a pay-at-table payment has completed, so a closing payment closes the
    /// order on the screen too.
    /// </summary>
    public class PaymentNotificationGenerator
    {
        public Task GeneratePaymentNotification(bool isCloseOrder, long orderId)
        {
            return new PaymentCompletedHandler().Handle(new PaymentCompletedEvent { IsCloseOrder = isCloseOrder, OrderId = orderId }, CancellationToken.None);
        }
    }
}
