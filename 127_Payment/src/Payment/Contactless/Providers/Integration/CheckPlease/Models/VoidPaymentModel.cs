/*
 * Request body for the void call, carrying three string identifiers along with the inherited
 * BaseRequest fields.
 */
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers.Integration.CheckPlease.Models
{
    public class VoidPaymentModel : BaseRequest
    {
        public string TransactionNumber { get; set; }
        public string TelbedorTicketNumber { get; set; }
        public string InvoiceNumber { get; set; }
    }
}
