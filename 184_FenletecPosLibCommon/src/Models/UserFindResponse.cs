/*
 * Maps a found user's snake_case JSON onto the names, the user id and the external uid.
 */
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class UserFindResponse
    {
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        /// <summary>
        /// A missing is_basket_locked key leaves false, the bool default.
        /// </summary>
        [JsonProperty(PropertyName = "is_basket_locked")]
        public bool IsBasketLocked { get; set; }

        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }
}
