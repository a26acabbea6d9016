/*
 * Holds an email and a phone number. Either one is left out of the JSON when it is null, so a
 * request can send only one of them.
 */
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class ActiveRedemptionRequest
    {
        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }
    }
}
