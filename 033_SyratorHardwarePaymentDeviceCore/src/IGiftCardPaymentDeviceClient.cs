/*
 * Typed counterpart of the property-bag gift card interface, with the same eight operation names.
 * Every operation takes one PaymentDeviceGiftCardRequest and returns PaymentDeviceGiftCardResult,
 * so a single request type carries the data for all of them.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IGiftCardPaymentDeviceClient
    {
        PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request);
        PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request);
    }
}
