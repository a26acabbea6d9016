/*
 * Reports one rule check inside an error: code, message and rule ID, with current and target
 * values typed as object so any JSON shape is accepted as raw tokens.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class RuleEvaluation
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("currentValue")]
        public object CurrentValue { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("ruleId")]
        public string RuleId { get; set; }

        [JsonProperty("targetValue")]
        public object TargetValue { get; set; }
    }
}
