/*
 * Per-location settings returned by IFenletecClient.GetLocationConfiguration, kept as plain values
 * with no conversion.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class GetLocationConfigurationResponse
    {
        /// <summary>
        /// Diagnostics and Header carry no JsonProperty, so they bind by property name, which
        /// Newtonsoft matches without regard to case when reading.
        /// </summary>
        public int Diagnostics { get; set; }

        public string Header { get; set; }

        [JsonProperty(PropertyName = "log_level")]
        public int LogLevel { get; set; }

        [JsonProperty(PropertyName = "print_barcodes")]
        public int PrintBarcodes { get; set; }

        /// <summary>
        /// Held as ulong, so keys beyond the range of long still fit.
        /// </summary>
        [JsonProperty(PropertyName = "short_key")]
        public ulong ShortKey { get; set; }

        [JsonProperty(PropertyName = "trailer_1")]
        public string Trailer1 { get; set; }

        [JsonProperty(PropertyName = "trailer_2")]
        public string Trailer2 { get; set; }

        [JsonProperty(PropertyName = "trailer_3")]
        public string Trailer3 { get; set; }

        [JsonProperty(PropertyName = "trailer_4")]
        public string Trailer4 { get; set; }

        [JsonProperty(PropertyName = "trailer_5")]
        public string Trailer5 { get; set; }

        [JsonProperty(PropertyName = "update_interval")]
        public int UpdateInterval { get; set; }
    }
}
