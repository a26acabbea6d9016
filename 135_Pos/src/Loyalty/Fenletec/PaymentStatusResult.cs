/*
 * Carries a payment's status, message and transaction ID from a status query.
 */
namespace Pos.Loyalty.Fenletec
{
    public class PaymentStatusResult
    {
        public string Status { get; set; }
        public string Message { get; set; }

        public string PaymentTransactionId { get; set; }
    }
}
