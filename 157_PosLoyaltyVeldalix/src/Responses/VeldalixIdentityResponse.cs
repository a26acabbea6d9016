/*
 * Result of an identity lookup: the loyalty user, their balances, the order as the service returns
 * it, discounts they are eligible for, and a transaction ID; absent arrays remain null.
 */
using Pos.Loyalty.VELDALIX.Entities;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Responses
{
    public class VeldalixIdentityResponse
    {
        [JsonProperty("balances")]
        public Balance[] Balances { get; set; }

        [JsonProperty("loyaltyUser")]
        public LoyaltyUser LoyaltyUser { get; set; }

        [JsonProperty("order")]
        public VeldalixItem[] Order { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonProperty("eligibleDiscounts")]
        public EligibleDiscount[] EligibleDiscounts { get; set; }
    }


}
