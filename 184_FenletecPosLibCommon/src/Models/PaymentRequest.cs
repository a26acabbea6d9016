/*
 * Identifies a payment by reference id, type and transaction number. PaymentUpdateRequest extends
 * it with email, status and scan codes.
 */
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class PaymentRequest
    {
        [JsonProperty(PropertyName = "payment_reference_id")]
        public string PaymentReferenceId { get; set; }
        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
    }
}
