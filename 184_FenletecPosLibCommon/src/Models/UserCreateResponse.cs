/*
 * JSON result of creating a user: its string id plus the email and phone the service returns.
 */
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class UserCreateResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
    }
}
