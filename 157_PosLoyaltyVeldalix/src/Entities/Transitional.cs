/*
 * Carries three boolean parsing and timeout flags from an error's echoed request configuration;
 * missing flags deserialize as false.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class Transitional
    {
        [JsonProperty("silentJSONParsing")]
        public bool SilentJsonParsing { get; set; }

        [JsonProperty("forcedJSONParsing")]
        public bool ForcedJsonParsing { get; set; }

        [JsonProperty("clarifyTimeoutError")]
        public bool ClarifyTimeoutError { get; set; }
    }
}
