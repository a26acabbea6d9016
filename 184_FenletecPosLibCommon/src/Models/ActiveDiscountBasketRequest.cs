/*
 * Carries a user id and an external uid under the JSON keys user_id and external_uid.
 */
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class ActiveDiscountBasketRequest
    {
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }
}
