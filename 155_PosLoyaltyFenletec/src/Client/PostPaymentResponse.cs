/*
 * Result of IFenletecClient.PostPayment. It shares the payment fields of GetPaymentStatusResponse
 * and adds card_type, error and description, all kept as plain strings.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class PostPaymentResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "payee_email_address")]
        public string PayeeEmailAddress { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// <summary>
        /// payment_reference_id also appears in every payment status shape, and the client's
        /// UpdatePayment, GetPaymentStatus, RefundPayment and VoidPayment each take a
        /// paymentReferenceId string.
        /// </summary>
        [JsonProperty(PropertyName = "payment_reference_id")]
        public string PaymentReferenceId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty(PropertyName = "card_type")]
        public string CardType { get; set; }

        [JsonProperty(PropertyName = "payment_transaction_id")]
        public string PaymentTransactionId { get; set; }

        [JsonProperty(PropertyName = "response_message")]
        public string ResponseMessage { get; set; }

        /// <summary>
        /// CreatedAt and UpdatedAt are raw strings; no date parsing happens here.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
    }
}
