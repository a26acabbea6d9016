/*
 * Model codes for three lane devices, with the same strings as the device constants in
 * FreedomPayConfig.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayDeviceModel
    {
        public const string Lane3000 = "L3000";
        public const string Lane7000 = "L7000";
        public const string Lane2500i = "L2500i";
    }
}
