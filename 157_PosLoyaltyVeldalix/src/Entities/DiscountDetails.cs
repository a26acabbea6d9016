/*
 * Holds a discount's display name and type; both applied and eligible discounts use this shape.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class DiscountDetails
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
