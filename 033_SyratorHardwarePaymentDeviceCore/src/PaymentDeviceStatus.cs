/*
 * States a payment device can report; None is zero, so it is the default.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public enum PaymentDeviceStatus
    {
        None,

        Busy,

        Ready,

        Offline,

        Connected,

        Disabled,

        StandByMajor
    }
}
