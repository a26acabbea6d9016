using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class RedemptionResponse
    {
        /// <summary>
        /// A certain type of coupon or reward can deliver a free item.
        /// </summary>
        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// Only seems valid for DiscountType.Reward redemptions.
        /// </summary>
        [JsonProperty(PropertyName = "redemption_amount")]
        public decimal RedemptionAmount { get; set; }

        /// <summary>
        /// Kept as a string, so the id is passed on to VoidRedemptionRequest unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "redemption_id")]
        public string RedemptionId { get; set; }

        /// <summary>
        /// An API request can succeed with false status, if further information
        /// is needed. In this case a message is printed
        /// and further interaction is solicited. Coupon codes all go through
        /// this back and forth, for example.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
