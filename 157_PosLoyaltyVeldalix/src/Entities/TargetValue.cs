/*
 * Holds a start and end date as raw strings, with no date parsing applied.
 */
namespace Pos.Loyalty.VELDALIX.Entities
{
    using Newtonsoft.Json;

    public class TargetValue
    {
        [JsonProperty("endDate")]
        public string EndDate { get; set; }

        [JsonProperty("startDate")]
        public string StartDate { get; set; }
    }
}
