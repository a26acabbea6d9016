/*
 * Payment record returned by both GetPaymentStatus overloads on IFenletecClient: one looks up a
 * single payment by reference id, the other returns a list for a payment date. It has the same
 * eleven fields as RefundPaymentResponse and VoidPaymentResponse, while UpdatePaymentResponse
 * lacks updated_at and payment_transaction_id.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// This response structure is shared by two requests, so its
    /// members are optional for easier deserialization.
    /// </summary>
    public class GetPaymentStatusResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        [JsonProperty(PropertyName = "payment_reference_id")]
        public string PaymentReferenceId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "response_message")]
        public string ResponseMessage { get; set; }

        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        /// <summary>
        /// Timestamps stay as the strings the server sent; nothing here parses them, so callers
        /// must convert them and handle empty values themselves.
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
