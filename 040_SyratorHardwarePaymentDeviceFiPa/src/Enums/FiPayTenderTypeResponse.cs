/*
 * Tender kinds parsed from field 5; Credit is the zero default, so a failed parse reads as Credit.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Enums
{
    public enum FiPayTenderTypeResponse
    {
        Credit,
        Debit,
        Check,
        Giftcard
    }
}
