/*
 * A two-state outcome, Success or Failed, for payment device listener results.
 */
namespace Payment.Common.Structures.PaymentDevice
{
    public enum PaymentDeviceListenerResultCode
    {
        Success,
        Failed
    }
}
