/*
 * Defines the JSON body sent to Chef: a top-level request carrying provider, password, method and
 * API version, and a nested params object holding the restaurant id and a list of tlog headers,
 * with wire names fixed by JsonPropertyName attributes.
 */
namespace Chef.Transformer.Chef
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text.Json.Serialization;

    using global::Chef.Common.TLog.Header;

    public class ChefRequest
    {
        [JsonPropertyName("provider")]
        public string provider { get; set; }

        [JsonPropertyName("password")]
        public string password { get; set; }

        [JsonPropertyName("params")]
        public ChefParams Params { get; set; }

        /// <summary>
        /// These defaults hold only when no value is assigned; ChefClient sets both from
        /// ChefSettings.
        /// </summary>
        [JsonPropertyName("api_version")]
        public string api_version { get; set; } = ChefConstant.API_VERSION;

        [JsonPropertyName("method")]
        public string method { get; set; } = ChefConstant.METHOD_MODIFY;
    }

    public class ChefParams
    {
        [JsonPropertyName("restaurant_id")]
        public string restaurant_id { get; set; }

        /// <summary>Gets or sets the tlogs to send.</summary>
        [JsonPropertyName("tlogs")]
        public List<TLogHeader> tlogs { get; set; }
    }
}
