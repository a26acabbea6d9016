/*
 * Request body for IFenletecClient.CreateUser, which answers with a UserInfoResponse. The first
 * and last names are public. The location key and all four customer identifiers are explicit
 * interface members, so code can set them only through an ILocationKey or IUserIdentification
 * reference.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class CreateUserRequest :
        ILocationKey,
        IUserIdentification
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "location_key")]
        string ILocationKey.LocationKey { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        string IUserIdentification.CardNumber { get; set; }

        [JsonProperty(PropertyName = "email")]
        string IUserIdentification.EmailAddress { get; set; }

        [JsonProperty(PropertyName = "phone")]
        string IUserIdentification.PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "user_as_qrcode")]
        string IUserIdentification.QRCode { get; set; }
    }
}
