/*
 * Carries the outcome of processing a payment: ids, error text, user details, tip and payment
 * type.
 */
namespace Pos.Loyalty.Fenletec2.Interfaces
{
    public class ProcessPaymentResult
    {
        /// <summary>
        /// Success starts false, so a result counts as failed until it is set.
        /// </summary>
        public ProcessPaymentResult()
        {
            Success = false;
        }

        public string ErrorMessage { get; set; }

        public string PaymentReferenceId { get; set; }

        public string PaymentTransactionId { get; set; }

        public string UserEmail { get; set; }

        public string UserAsQRCode { get; set; }

        public bool Success { get; set; }

        public decimal TipAmount { get; set; }

        public string PaymentType { get; set; }

    }
}
