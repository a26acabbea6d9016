/*
 * Carries the result of IFenletecClient.CreateCheckIn: the customer's first and last name, whether
 * they are registered, and how many points the check-in added.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class CreateCheckInResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "registered")]
        public bool IsRegistered { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "points_added")]
        public int PointsAdded { get; set; }
    }
}
