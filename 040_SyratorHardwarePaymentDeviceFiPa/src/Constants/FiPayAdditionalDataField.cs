/*
 * Keys naming the transaction date and time entries of additional data.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayAdditionalDataField
    {
        public const string TransactionDate = "TransactionDate";

        public const string TransactionTime = "TransactionTime";
    }
}
