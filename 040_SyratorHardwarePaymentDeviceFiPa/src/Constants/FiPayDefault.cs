/*
 * Blank message template that the shown request serializers start from.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayDefault
    {
        /// <summary>
        /// Twenty commas split into 21 empty fields, indices 0 to 20.
        /// </summary>
        public static string EmptyMessageFormat = ",,,,,,,,,,,,,,,,,,,,";
    }
}
