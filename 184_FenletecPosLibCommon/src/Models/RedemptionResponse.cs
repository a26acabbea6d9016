/*
 * Maps the snake_case JSON keys of a redemption result onto its id and code, both kept as strings.
 */
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class RedemptionResponse
    {
        [JsonProperty(PropertyName = "redemption_id")]
        public string RedemptionId { get; set; }

        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }
    }
}
