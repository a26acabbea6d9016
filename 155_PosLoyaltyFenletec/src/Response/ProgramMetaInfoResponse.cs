/*
 * Holds the loyalty program settings that Newtonsoft.Json deserializes from a snake_case JSON
 * response, with each JsonProperty attribute mapping a JSON key onto a property. Most numeric and
 * flag fields are nullable, so a key that is absent or null stays null rather than becoming zero
 * or false. The Redeemable alias points at the shared RedeemDetail model used by the redeemables
 * list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pos.Loyalty.Fenletec.Entity;
using Redeemable = Fenletec.PosLib.Common.Models.RedeemDetail;

namespace Pos.Loyalty.Fenletec.Response
{
    public class ProgramMetaInfoResponse
    {
        [JsonProperty(PropertyName = "minimum_payable_price")]
        public float? MinimumPayablePrice { get; set; }

        [JsonProperty(PropertyName = "maximum_discountable_quantity")]
        public float? MaximumDiscountableQuantity { get; set; }

        /// <summary>
        /// Unlike most neighbouring fields this enum is not nullable, so a response without
        /// program_type leaves it at the enum's default value.
        /// </summary>
        [JsonProperty(PropertyName = "program_type")]
        public ProgramType ProgramType { get; set; }

        /// <summary>
        /// Also a non-nullable enum, so a missing key yields the enum default instead of null.
        /// </summary>
        [JsonProperty(PropertyName = "points_conversion_type")]
        public PointsConversionType PointsConversionType { get; set; }

        [JsonProperty(PropertyName = "visits_per_card")]
        public int? VisitsPerCard { get; set; }

        [JsonProperty(PropertyName = "card_redemption_value")]
        public float? CardRedemptionValue { get; set; }

        [JsonProperty(PropertyName = "minimum_visit_amount")]
        public float? MinimumVisitAmount { get; set; }

        [JsonProperty(PropertyName = "minimum_visit_hours")]
        public int? MinimumVisitHours { get; set; }

        [JsonProperty(PropertyName = "minimum_age_to_signup")]
        public int? MinimumAgeToSignup { get; set; }

        [JsonProperty(PropertyName = "earning_unit")]
        public string EarningUnit { get; set; }

        [JsonProperty(PropertyName = "currency_earned")]
        public float? CurrencyEarned { get; set; }

        [JsonProperty(PropertyName = "points_conversion_threshold")]
        public int? PointsConversionThreshold { get; set; }

        [JsonProperty(PropertyName = "redemption_expiry_minutes")]
        public int? RedemptionExpiryMinutes { get; set; }

        [JsonProperty(PropertyName = "pending_points")]
        public bool? PendingPoints { get; set; }

        [JsonProperty(PropertyName = "pending_points_duration")]
        public int? PendingPointsDuration { get; set; }

        /// <summary>
        /// Kept as raw text; nothing in this class parses it into a time value.
        /// </summary>
        [JsonProperty(PropertyName = "configurable_default_time_eod")]
        public string ConfigurableDefaultTimeEOD { get; set; }

        [JsonProperty(PropertyName = "autocreate_user_phone")]
        public bool? AutocreateUserPhone { get; set; }

        [JsonProperty(PropertyName = "coupon_prefix")]
        public string CouponPrefix { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft maps it by the property name itself,
        /// matched case-insensitively by default.
        /// </summary>
        public List<Redeemable> Redeemables { get; set; }
    }
}
