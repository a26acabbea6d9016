/*
 * Describes a user lookup made from one scanned code, deserialized by Newtonsoft.Json on top of
 * the fields inherited from UserInfoResponse. The result adds what the user has already chosen:
 * the selected card number, redeemable cards, rewards, coupons, redeemables, tip and discount.
 * Each nested class maps one JSON object through JsonProperty keys. Fields typed object take
 * whatever JSON value arrives, which Newtonsoft hands back as a JToken or primitive that callers
 * must inspect. Fields typed as non-nullable DateTime, int or double fail on a JSON null and fall
 * back to their default when the key is missing.
 */
using Newtonsoft.Json;
using Pos.Loyalty.Fenletec.Client;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty.Fenletec.Response
{
    /// <summary>
    /// Inherits the base user fields and adds only the selection data carried by a single-scan
    /// response.
    /// </summary>
    public class SingleScanCodeUserInfoResponse : UserInfoResponse
    {
        [JsonProperty("selected_card_number")]
        public string SelectedCardNumber { get; set; }

        /// <summary>
        /// A single object, unlike the other selections which arrive as lists.
        /// </summary>
        [JsonProperty("selected_redeemable_cards")]
        public SelectedRedeemableCards SelectedRedeemableCards { get; set; }

        [JsonProperty("selected_rewards")]
        public List<SelectedReward> SelectedRewards { get; set; }

        [JsonProperty("selected_coupons")]
        public List<SelectedCoupon> SelectedCoupons { get; set; }

        [JsonProperty("selected_redeemables")]
        public List<SelectedRedeemable> SelectedRedeemables { get; set; }

        /// <summary>
        /// The element shape is not fixed here, so each entry deserializes as an untyped JSON
        /// token.
        /// </summary>
        [JsonProperty("loyalty_cards")]
        public List<object> LoyaltyCards { get; set; }

        /// <summary>
        /// Kept as the raw JSON text; converting it to a number is left to the caller.
        /// </summary>
        [JsonProperty("selected_tip_amount")]
        public string SelectedTipAmount { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("selected_discount_amount")]
        public SelectedDiscountAmount SelectedDiscountAmount { get; set; }

    }


    public class SelectedCoupon
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("discount_type")]
        public string DiscountType { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Typed object so either a date string or null is accepted without a date conversion.
        /// </summary>
        [JsonProperty("start_date")]
        public object StartDate { get; set; }

        [JsonProperty("end_date")]
        public object EndDate { get; set; }
    }

    public class SelectedDiscountAmount
    {
        [JsonProperty("banked_currency")]
        public string BankedCurrency { get; set; }

        [JsonProperty("discount_type")]
        public string DiscountType { get; set; }
    }

    public class SelectedRedeemable
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so a JSON null here makes deserialization throw, while an
        /// absent key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("points")]
        public int Points { get; set; }

        /// <summary>
        /// Left untyped here, whereas the card and reward classes below fix this field as double.
        /// </summary>
        [JsonProperty("discount_amount")]
        public object DiscountAmount { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("redeemable_properties")]
        public object RedeemableProperties { get; set; }

        [JsonProperty("count")]
        public object Count { get; set; }

        [JsonProperty("discount_type")]
        public string DiscountType { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("end_date_tz")]
        public object EndDateTz { get; set; }

        [JsonProperty("start_date_tz")]
        public object StartDateTz { get; set; }
    }

    public class SelectedRedeemableCards
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Nullable here, while SelectedRedeemable and SelectedReward use a plain int that cannot
        /// take a JSON null.
        /// </summary>
        [JsonProperty("points")]
        public int? Points { get; set; }

        [JsonProperty("discount_amount")]
        public double DiscountAmount { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// A string in this class but object in the other selection classes, so a JSON object value
        /// would not bind here.
        /// </summary>
        [JsonProperty("redeemable_properties")]
        public string RedeemableProperties { get; set; }

        [JsonProperty("count")]
        public string Count { get; set; }

        [JsonProperty("discount_type")]
        public string DiscountType { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }
    }

    public class SelectedReward
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("end_date_tz")]
        public object EndDateTz { get; set; }

        /// <summary>
        /// Start is a strict DateTime while end is untyped, so a null start fails to deserialize
        /// but a null end is accepted.
        /// </summary>
        [JsonProperty("start_date_tz")]
        public DateTime StartDateTz { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("points")]
        public int Points { get; set; }

        [JsonProperty("discount_amount")]
        public double DiscountAmount { get; set; }

        [JsonProperty("discount_type")]
        public string DiscountType { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("redeemable_properties")]
        public object RedeemableProperties { get; set; }
    }
}
