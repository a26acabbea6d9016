/*
 * Json.NET models with no logic. MenuItem is one sold line, used by the check-in and redemption
 * bodies. Reward is one reward entry, and UserBalance holds a member's points, rewards and visit
 * totals. Each property maps to a snake_case JSON name through JsonProperty.
 */
using Newtonsoft.Json;
using System;

namespace Pos.Loyalty.Fenletec.Client
{
    public class MenuItem
    {
        [JsonProperty(PropertyName = "item_amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "menu_family")]
        public string Family { get; set; }

        [JsonProperty(PropertyName = "menu_item_id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "menu_major_group")]
        public string MajorGroup { get; set; }

        [JsonProperty(PropertyName = "item_name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "item_qty")]
        public int Quantity { get; set; }

        [JsonProperty(PropertyName = "menu_item_type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }
    }
    public class Reward
    {
        [JsonProperty(PropertyName = "redeemable_properties")]
        public string AdditionalProperties { get; set; }

        /// <summary>
        /// On these non-nullable members, NullValueHandling.Ignore makes Json.NET skip a JSON null
        /// when reading, leaving 0 or DateTime.MinValue instead of throwing. When writing, they are
        /// never null, so they are always emitted.
        /// </summary>
        [JsonProperty(PropertyName = "discount_amount", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "created_at", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateCreated { get; set; }

        [JsonProperty(PropertyName = "updated_at", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateUpdated { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// EndDate is nullable, so a missing or null end date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "end_date_tz", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndDate { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string ImageUrl { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "points", NullValueHandling = NullValueHandling.Ignore)]
        public int Points { get; set; }

        /// <summary>
        /// StartDate lacks the Ignore setting, so a JSON null in start_date_tz makes deserialising
        /// the whole Reward fail.
        /// </summary>
        [JsonProperty(PropertyName = "start_date_tz")]
        public DateTime StartDate { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }
    public class UserBalance
    {
        [JsonProperty(PropertyName = "banked_rewards")]
        public decimal BankedRewards { get; set; }

        [JsonProperty(PropertyName = "membership_level")]
        public string MembershipLevel { get; set; }

        [JsonProperty(PropertyName = "points_balance")]
        public decimal PointBalance { get; set; }

        [JsonProperty(PropertyName = "total_point_credits")]
        public decimal TotalPointCredits { get; set; }

        [JsonProperty(PropertyName = "total_redeemable_visits")]
        public decimal TotalRedeemableVisits { get; set; }

        /// <summary>
        /// Rounded value of total_redeemable_visits
        /// </summary>
        [JsonProperty(PropertyName = "unredeemed_cards")]
        public decimal UnredeemedCards { get; set; }

        [JsonProperty(PropertyName = "net_balance")]
        public decimal NetBalance { get; set; }
    }
}
