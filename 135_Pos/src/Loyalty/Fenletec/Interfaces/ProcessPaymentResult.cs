using Syrator.Credit;

namespace Pos.Loyalty.Fenletec.Interfaces
{
    /// <summary>
    /// Outcome of a payment attempt; starts as a failure until the processing code sets Success.
    /// </summary>
    public class ProcessPaymentResult
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProcessPaymentResult()
        {
            // Defaults to false so a result returned early or on error never reads as a successful
            // payment.
            Success = false;
        }
        /// <summary>
        /// Get error message
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Get payment reference ID
        /// </summary>
        public string PaymentReferenceId { get; set; }
        /// <summary>
        /// Get payment transaction ID
        /// </summary>
        public string PaymentTransactionId { get; set; }
        /// <summary>
        /// Get user email address
        /// </summary>
        public string UserEmail { get; set; }
        /// <summary>
        /// Get user as QR code
        /// </summary>
        public string UserAsQRCode { get; set; }
        /// <summary>
        /// Get indication if card was successfully processed
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Gets tip amount
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Free-form payment type text, kept apart from the typed CardType below.
        /// </summary>
        public string PaymentType { get; set; }
        /// <summary>
        /// the card type user wants to pay with
        /// </summary>
        public CardType CardType { get; set; }
    }
}
