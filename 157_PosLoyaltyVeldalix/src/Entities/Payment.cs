/*
 * Describes one tender in a transaction: its decimal amount, a type string and a card token
 * string.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class Payment
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("ccToken")]
        public string CcToken { get; set; }
    }
}
