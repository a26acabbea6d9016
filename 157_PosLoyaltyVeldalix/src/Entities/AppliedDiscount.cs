/*
 * Carries one discount applied to a transaction, holding its details plus the reference and
 * product identifiers it relates to.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class AppliedDiscount
    {
        [JsonProperty("details")]
        public DiscountDetails Details { get; set; }

        [JsonProperty("referenceId")]
        public string ReferenceId { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }
    }
}
