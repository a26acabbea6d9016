/*
 * Holds the shared FiPay prefix string for other code.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayConstants
    {
        public const string FiPayPrefix = "FiPay";
    }
}
