/*
 * Type strings for void handling: sale, refund and void-sale.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayVoidTransactionTypeRequest
    {
        public const string Sale = "Sale";

        public const string Refund = "Refund";

        public const string VoidSale = "VoidSale";
    }
}
