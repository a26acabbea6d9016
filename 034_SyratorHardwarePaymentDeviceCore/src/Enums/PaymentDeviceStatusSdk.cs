/*
 * Device status values; None (0) is the default, besides Busy and Ready.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum PaymentDeviceStatusSdk
    {
        None = 0,
        Busy,
        Ready,
    }
}
