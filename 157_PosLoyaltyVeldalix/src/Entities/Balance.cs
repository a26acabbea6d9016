/*
 * Holds one balance entry as an integer amount and a currency string, mapped from JSON.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class Balance
    {
        [JsonProperty("amount")]
        public long Amount { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
