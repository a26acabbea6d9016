/*
 * Body of the check upload: Json.NET writes the check under check_xml and the user code under
 * usercode.
 */
using Newtonsoft.Json;
using Pos.Loyalty.Relevant.Entity;

namespace Pos.Loyalty.Relevant.Request
{
    public class EarnRewardRequest
    {
        [JsonProperty(PropertyName = "check_xml")]
        public RelevantCheck Check { get; set; }
        [JsonProperty(PropertyName = "usercode")]
        public string UserCode { get; set; }
    }
}
