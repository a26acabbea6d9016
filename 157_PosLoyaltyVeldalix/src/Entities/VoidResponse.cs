namespace Pos.Loyalty.VELDALIX.Entities
{
    using Newtonsoft.Json;

    /// <summary>
    /// Same shape as VeldalixVoidTransactionResponse.
    /// </summary>
    public class VoidResponse
    {
        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }
}
