/*
 * Describes a discount the customer may claim, with its details, product identifier and benefits;
 * the array stays null when absent from the JSON.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{
    public class EligibleDiscount
    {
        [JsonProperty("benefits")]
        public DiscountBenefit[] Benefits { get; set; }

        [JsonProperty("details")]
        public DiscountDetails Details { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }
    }
}
