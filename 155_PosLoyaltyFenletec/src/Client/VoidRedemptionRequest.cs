/*
 * Body of IFenletecClient.VoidRedemption, which returns nothing. The redemption code and id are
 * public. The location key and customer identifiers are explicit interface members, set only
 * through ILocationKey or IUserIdentification references. Unlike ValidateRedemptionRequest, no
 * field here is marked to be omitted when null.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class VoidRedemptionRequest :
        ILocationKey,
        IUserIdentification
    {
        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "redemption_id")]
        public string RedemptionId { get; set; }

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
