/*
 * Holds the display texts the service returns for a transaction, such as header, footer,
 * identifier and marketing lines; point counts arrive here as strings, unlike the numeric point
 * fields of VeldalixTransactionResponse.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class Presentation
    {
        [JsonProperty("footer")]
        public string Footer { get; set; }

        [JsonProperty("header")]
        public string Header { get; set; }

        [JsonProperty("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("pointsEarned")]
        public string PointsEarned { get; set; }

        [JsonProperty("totalPoints")]
        public string TotalPoints { get; set; }

        [JsonProperty("marketing")]
        public string Marketing { get; set; }

        [JsonProperty("pointsRedeemed")]
        public string PointsRedeemed { get; set; }
    }
}
