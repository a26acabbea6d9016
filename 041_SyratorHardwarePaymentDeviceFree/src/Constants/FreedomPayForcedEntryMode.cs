/*
 * String values for forced entry mode: keyed, scanned, and a Default constant.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayForcedEntryMode
    {
        public const string Default = "";
        public const string Keyed = "keyed";
        public const string Scanned = "scanned";
    }
}
