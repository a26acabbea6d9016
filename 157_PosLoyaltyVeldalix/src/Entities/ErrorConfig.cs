/*
 * Mirrors the request configuration echoed back inside a service error, as deserialized by
 * Newtonsoft.Json: timeout and size limits, HTTP method, URL, body, headers and parsing flags.
 */
using System;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class ErrorConfig
    {
        [JsonProperty("transitional")]
        public Transitional Transitional { get; set; }

        /// <summary>
        /// Both transform lists are object arrays, so their elements arrive as raw JSON tokens
        /// rather than typed objects.
        /// </summary>
        [JsonProperty("transformRequest")]
        public object[] TransformRequest { get; set; }

        [JsonProperty("transformResponse")]
        public object[] TransformResponse { get; set; }

        [JsonProperty("timeout")]
        public long Timeout { get; set; }

        [JsonProperty("xsrfCookieName")]
        public string XsrfCookieName { get; set; }

        [JsonProperty("xsrfHeaderName")]
        public string XsrfHeaderName { get; set; }

        [JsonProperty("maxContentLength")]
        public long MaxContentLength { get; set; }

        [JsonProperty("maxBodyLength")]
        public long MaxBodyLength { get; set; }

        [JsonProperty("headers")]
        public Headers Headers { get; set; }

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("url")]
        public Uri Url { get; set; }

        /// <summary>
        /// The request body is kept as a single string and is not parsed further.
        /// </summary>
        [JsonProperty("data")]
        public string Data { get; set; }
    }
}
