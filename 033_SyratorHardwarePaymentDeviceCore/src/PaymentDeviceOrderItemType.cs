/*
 * Classifies each order line sent to a payment device.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public enum PaymentDeviceOrderItemType
    {
        MenuItem,
        Discount,
        Deposit,
        Donation,
        Promotion,
        Surcharge,

        Payment
    }
}
