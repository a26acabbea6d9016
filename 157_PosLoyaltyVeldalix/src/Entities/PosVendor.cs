/*
 * Identifies where a transaction happened at the point of sale: store, terminal, operator, POS
 * type, transaction ID and a matching ID; sent in identity requests and in transaction details.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{
    public class PosVendor
    {
        [JsonProperty("matchingId")]
        public string MatchingId { get; set; }

        [JsonProperty("operator")]
        public string Operator { get; set; }

        [JsonProperty("posType")]
        public string PosType { get; set; }

        [JsonProperty("storeId")]
        public string StoreId { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }
}
