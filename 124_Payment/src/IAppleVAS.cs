using Payment.Common;
using Pos.State;

namespace Payment
{
    /// <summary>
    /// Apple Value Added Services on the payment device: reads the wallet's loyalty pass and
    /// payment token for an order (AppleVAS), and clears or settles them once the payment is
    /// done.
    /// </summary>
    public interface IAppleVAS
    {
        void ClearTokens(Order order);

        void OnTransactionCompleted(Order order, bool isTransRequestSuccess);

        PaymentDeviceGetLoyaltyPaymentTokenResult Process(Order order);
    }
}
