using Newtonsoft.Json;

namespace Pos.Loyalty.Givex.Response
{
    /// <summary>
    /// What every Givex reply carries: the transaction id it answers, the result and, on success,
    /// Givex's reference for the transaction.
    /// </summary>
    public abstract class GivexLoyaltyResponse
    {
        [JsonProperty("id")]
        public string TransactionId { get; set; }

        public ResultCode ResultCode { get; set; }

        public string ErrorMessage { get; set; }

        public string TransactionReference { get; set; }
    }
}
