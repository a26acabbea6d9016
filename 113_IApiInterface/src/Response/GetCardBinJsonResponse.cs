using Newtonsoft.Json;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetCardBinJsonResponse.
    /// </summary>
    public class GetCardBinJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get card bin response.
        /// </summary>
        /// <value>
        /// The get card bin response.
        /// </value>
        [JsonProperty("GetCardBINResponse")]
        public GetCardBINResponse GetCardBINResponse { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
