/*
 * Redemption request body whose JSON keys are snake_case; a null TransactionId is dropped, so that
 * body holds only check, reward_code and request_type.
 */
using Newtonsoft.Json;
using Pos.Loyalty.Relevant.Entity;

namespace Pos.Loyalty.Relevant.Request
{
    public class RedeemRewardRequest
    {
        [JsonProperty(PropertyName = "check")]
        public RelevantCheck Check { get; set; }

        [JsonProperty(PropertyName = "reward_code")]
        public string RewardCode { get; set; }

        [JsonProperty(PropertyName = "request_type")]
        public string RequestType { get; set; }

        [JsonProperty(PropertyName= "transaction_id", NullValueHandling = NullValueHandling.Ignore)]
        public int? TransactionId { get; set; }
    }
}
