/*
 * Transaction kinds parsed from field 9; Sale is the zero default left by a failed parse.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Enums
{
    public enum FiPayTransactionTypeResponse
    {
        Sale,
        Refund,
        VoidSale,
        VoidRefund,
        Redeem
    }
}
