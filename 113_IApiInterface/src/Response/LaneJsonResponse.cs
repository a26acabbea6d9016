/*
 * Envelope for lane JSON replies: LaneResponse.BuildResponse deserializes into it and keeps only
 * LaneResponse, dropping AdditionalInfo.
 */
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    public class LaneJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("LaneResponse")]
        public LaneResponse LaneResponse { get; set; }
        
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
