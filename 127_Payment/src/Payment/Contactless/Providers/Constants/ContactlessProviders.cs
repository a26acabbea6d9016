/*
 * Holds the shared string constants for contactless payment: the result messages, a log prefix and
 * several key names.
 */
namespace Payment.Contactless.Providers.Constants
{
    public class ContactlessProviders
    {
        public const string SuccessMessage = "Order processed successfully for contactless payment!";

        /// <summary>
        /// The {0} placeholder is filled with an HTTP response status code through string
        /// formatting.
        /// </summary>
        public const string FailedMessage = "Order processing is failed for contactless payment, http response status code: {0}";

        /// <summary>
        /// OrderMapping starts every log message with this tag.
        /// </summary>
        public const string ContactlessPrefix = "Contactless";

        public const string PaymentSource = "PaymentSource";

        public const string ContactlessPayment = "ContactlessPayment";

        public const string TelbedorTicketNumber = "TelbedorTicketNum";

        public const string TransactionNumber = "TransactionNumber";

        public const string InvoiceNumber = "InvoiceNumber";
    }
}
