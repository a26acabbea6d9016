/*
 * Lets a payment device report whether it supports refunds without a card.
 */
namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    public interface IRefundWithoutCardPaymentDevice
    {
        bool IsRefundWithoutCardSupported { get; }
    }
}
