/*
 * Transaction class codes numbered 0 to 8 in declaration order; TransactionRequest writes the
 * numeric value as one digit.
 */
namespace Syrator.Payment.WorldPay
{
    public enum MotoECommerceIndicator
    {
        Retail = 0,
        SinglePayment,
        RecurringPayment,
        InstallmentPayment,
        UnknownClass,
        eCommerceSetWithCertificate,
        eCommerceSetWithoutCertificate,
        eCommerceSSL,
        eCommerceNonSecure,
    }
}
