/*
 * Describes one benefit of an eligible discount: a display name and the product it refers to.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class DiscountBenefit
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }
    }
}
