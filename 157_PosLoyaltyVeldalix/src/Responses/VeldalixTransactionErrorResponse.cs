/*
 * Error body from the service with code, message and details; VeldalixResponseException carries it
 * to callers.
 */
using Pos.Loyalty.VELDALIX.Entities;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Responses
{
    public class VeldalixTransactionErrorResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("details")]
        public ErrorDetails Details { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
