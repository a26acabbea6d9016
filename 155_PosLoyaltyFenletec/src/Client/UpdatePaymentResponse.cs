/*
 * Result of IFenletecClient.UpdatePayment, which takes the request plus a payment reference id. It
 * has nine of the eleven payment status fields and lacks updated_at and payment_transaction_id, so
 * an update reply does not supply those values.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class UpdatePaymentResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        [JsonProperty(PropertyName = "payment_reference_id")]
        public string PaymentReferenceId { get; set; }

        /// <summary>
        /// Raw status string, left uninterpreted here.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "response_message")]
        public string ResponseMessage { get; set; }

        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty(PropertyName = "payee_email_address")]
        public string PayeeEmailAddress { get; set; }
    }
}
