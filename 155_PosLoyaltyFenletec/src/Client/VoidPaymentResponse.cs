/*
 * Result of IFenletecClient.VoidPayment, which takes only a payment reference id. Its fields and
 * wire names match GetPaymentStatusResponse and RefundPaymentResponse one for one, yet each is a
 * separate class with no shared base, so a new field must be added to each class.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// Void Payment is the same structure (afaik) as GetPaymentStatusResponse,
    /// but the value of status is different.
    /// </summary>
    public class VoidPaymentResponse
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
        /// Raw status string; nothing here compares it against known values.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "response_message")]
        public string ResponseMessage { get; set; }

        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        /// <summary>
        /// Timestamps are kept as unparsed strings.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "payment_transaction_id")]
        public string PaymentTransactionId { get; set; }

        [JsonProperty(PropertyName = "payee_email_address")]
        public string PayeeEmailAddress { get; set; }
    }
}
