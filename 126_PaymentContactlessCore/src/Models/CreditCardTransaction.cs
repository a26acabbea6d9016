/*
 * Carries card authorization details, attached to an OrderPayment through its
 * CreditCardTransactionInformtion property.
 */
namespace Payment.Contactless.Core.Models
{
    public class CreditCardTransaction
    {
        public string AuthorizationCode { get; set; }
        public string CardToken { get; set; }
        public string ClientTransactionIdentifier { get; set; }
        public string Result { get; set; }
    }
}
