/*
 * Reply to a void request, carrying only the transaction ID.
 */
namespace Pos.Loyalty.VELDALIX.Responses
{
    using Newtonsoft.Json;

    public class VeldalixVoidTransactionResponse
    {
        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }
}
