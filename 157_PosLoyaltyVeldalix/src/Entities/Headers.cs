/*
 * Captures the HTTP headers echoed in an error's request configuration, keyed by their exact
 * header names, covering API key, region, request ID, user agent and tracing headers.
 */
using System;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{

    public class Headers
    {
        [JsonProperty("Accept")]
        public string Accept { get; set; }

        [JsonProperty("x-api-key")]
        public string XApiKey { get; set; }

        [JsonProperty("x-region")]
        public string XRegion { get; set; }

        /// <summary>
        /// XRequestId is a Guid, so a header value that is not in GUID format makes deserialization
        /// fail rather than yield an empty value.
        /// </summary>
        [JsonProperty("x-request-id")]
        public Guid XRequestId { get; set; }

        [JsonProperty("User-Agent")]
        public string UserAgent { get; set; }

        [JsonProperty("x-datadog-trace-id")]
        public string XDatadogTraceId { get; set; }

        [JsonProperty("x-datadog-parent-id")]
        public string XDatadogParentId { get; set; }

        [JsonProperty("x-datadog-sampling-priority")]
        public string XDatadogSamplingPriority { get; set; }

        [JsonProperty("x-datadog-tags")]
        public string XDatadogTags { get; set; }

        [JsonProperty("traceparent")]
        public string Traceparent { get; set; }

        [JsonProperty("tracestate")]
        public string Tracestate { get; set; }
    }
}
