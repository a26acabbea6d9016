/*
 * Shapes a JSON body holding a nested loyaltyUser object with id and name, bound to these
 * properties by the attributes.
 */
using System.Text.Json.Serialization;

namespace Chef.Common.Mapping
{
    public class LoyaltyUser
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
    }

    public class VeldalixIdentityResponse
    {
        [JsonPropertyName("loyaltyUser")]
        public LoyaltyUser LoyaltyUser { get; set; }
    }
}
