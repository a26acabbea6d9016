/*
 * Result codes for device operations; Success is 0, and the eight other outcomes take 1 to 8 in
 * order.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum PaymentDeviceResultCodeSdk
    {
        Success = 0,
        Error,
        Exception,
        CommunicationError,
        Busy,
        Unregistered,
        Declined,
        Cancelled,
        Timeout
    }
}
