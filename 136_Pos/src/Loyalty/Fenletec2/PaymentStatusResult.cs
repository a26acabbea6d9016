/*
 * Holds a payment's status string, a message and its transaction id.
 */
namespace Pos.Loyalty.Fenletec2
{
    public class PaymentStatusResult
    {
        public string Status { get; set; }

        public string Message { get; set; }

        public string PaymentTransactionId { get; set; }
    }
}
