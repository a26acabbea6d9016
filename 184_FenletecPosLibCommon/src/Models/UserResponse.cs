/*
 * Response models that Newtonsoft.Json fills from snake_case JSON, plus a few types with no JSON
 * attributes that carry HTTP details, barcodes and status wrappers. The JsonProperty names decide
 * which key feeds each member, and by default keys with no matching member are skipped. Nullable
 * types keep null when a value is absent or null. Non-nullable numbers, bools and dates fall back
 * to 0, false or DateTime.MinValue when their key is missing. Some collections start as empty
 * lists in constructors, so readers can loop over them without a null check when the JSON leaves
 * them out.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace Fenletec.PosLib.Common.Models
{

    public class ActiveRedemptionResponse
    {
        /// <summary>
        /// A public field rather than a property; Newtonsoft.Json reads and writes public fields
        /// too, so the attribute still maps the redeemable key, and the nested object is filled
        /// through RedeemDetail's own mappings.
        /// </summary>
        [JsonProperty(PropertyName = "redeemable")]
        public RedeemDetail redeemable;

        [JsonProperty(PropertyName = "internal_tracking_code")]
        public string InternalTrackingCode { get; set; }

        [JsonProperty(PropertyName = "type_of_redemption")]
        public string TypeOfRedemption { get; set; }

        [JsonProperty(PropertyName = "expiring_on")]
        public string ExpiringOn { get; set; }
    }

    /// <summary>
    /// Has no JSON attributes; it pairs System.Net's header collection and status code with a text
    /// message.
    /// </summary>
    public class APIResponse
    {
        public WebHeaderCollection Headers { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
        public string Message { get; set; }
    }

    public class ApplicableOfferResponse
    {
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }

        [JsonProperty(PropertyName = "reward")]
        public ApplicableReward Reward { get; set; }

        /// <summary>
        /// Nullable, so a missing or null discount_amount stays null instead of becoming 0, and no
        /// discount can be told apart from a zero discount.
        /// </summary>
        [JsonProperty(PropertyName = "discount_amount")]
        public double? DiscountAmount { get; set; }
    }

    public class ApplicableReward
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "points")]
        public int? Points { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        /// <summary>
        /// These dates go through Newtonsoft.Json's date parsing; a null or absent value stays
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "start_date_tz")]
        public DateTime? StartDateTz { get; set; }

        [JsonProperty(PropertyName = "end_date_tz")]
        public DateTime? EndDateTz { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Typed as string here, while ApplicableOfferResponse holds discount_amount as double?, so
        /// the same key lands in different types depending on which model receives it.
        /// </summary>
        [JsonProperty(PropertyName = "discount_amount")]
        public string DiscountAmount { get; set; }

        [JsonProperty(PropertyName = "redeemable_properties")]
        public string RedeemableProperties { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "max_applicable_quantity")]
        public int? MaxApplicableQuantity { get; set; }
    }

    public class Balance
    {
        /// <summary>
        /// The only non-nullable number in Balance: an absent banked_rewards reads as 0, while
        /// every other numeric member stays null when absent.
        /// </summary>
        [JsonProperty(PropertyName = "banked_rewards")]
        public double BankedRewards { get; set; }

        [JsonProperty(PropertyName = "membership_level")]
        public string MembershipLevel { get; set; }

        [JsonProperty(PropertyName = "membership_level_id")]
        public int? MembershipLevelId { get; set; }

        [JsonProperty(PropertyName = "membership_program_id")]
        public int? MembershipProgramId { get; set; }

        [JsonProperty(PropertyName = "net_balance")]
        public double? NetBalance { get; set; }

        [JsonProperty(PropertyName = "net_debits")]
        public double? NetDebits { get; set; }

        [JsonProperty(PropertyName = "pending_points")]
        public double? PendingPoints { get; set; }

        [JsonProperty(PropertyName = "points_balance")]
        public double? PointsBalance { get; set; }

        [JsonProperty(PropertyName = "signup_anniversary_day")]
        public string SignupAnniversaryDay { get; set; }

        [JsonProperty(PropertyName = "total_credits")]
        public double? TotalCredits { get; set; }

        [JsonProperty(PropertyName = "total_debits")]
        public double? TotalDebits { get; set; }

        [JsonProperty(PropertyName = "total_point_credits")]
        public double? TotalPointCredits { get; set; }

        [JsonProperty(PropertyName = "total_redeemable_visits")]
        public int? TotalRedeemableVisits { get; set; }

        [JsonProperty(PropertyName = "expired_membership_level")]
        public string ExpiredMembershipLevel { get; set; }

        [JsonProperty(PropertyName = "total_visits")]
        public int? TotalVisits { get; set; }

        [JsonProperty(PropertyName = "initial_visits")]
        public int? InitialVisits { get; set; }

        [JsonProperty(PropertyName = "unredeemed_cards")]
        public int? UnredeemedCards { get; set; }
    }

    public class BarcodeResponse
    {
        /// <summary>
        /// No JSON attributes, so both keys follow the serializer's naming rules, which by default
        /// use FenletecKey and Barcode as written.
        /// </summary>
        public string FenletecKey { get; set; }
        public string Barcode { get; set; }
    }

    public class CheckinResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// Anniversary is parsed as a date, while birthday stays a raw string and keeps whatever
        /// text format the JSON used.
        /// </summary>
        [JsonProperty(PropertyName = "anniversary")]
        public DateTime? Anniversary { get; set; }

        [JsonProperty(PropertyName = "avatar_remote_url")]
        public string AvatarRemoteUrl { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "fb_uid")]
        public string FbUid { get; set; }

        [JsonProperty(PropertyName = "address_line1")]
        public string AddressLine1 { get; set; }

        [JsonProperty(PropertyName = "zip_code")]
        public string ZipCode { get; set; }

        [JsonProperty(PropertyName = "rewards")]
        public List<Reward> Rewards { get; set; }

        [JsonProperty(PropertyName = "balance")]
        public Balance Balance { get; set; }

        /// <summary>
        /// Non-nullable: a check-in response without points_earned reads as 0 points.
        /// </summary>
        [JsonProperty(PropertyName = "points_earned")]
        public int PointsEarned { get; set; }
    }

    public class ConvertedCategoryBalances
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The balance is kept as text, not a number, so any arithmetic on it needs a parse first.
        /// </summary>
        [JsonProperty(PropertyName = "balance")]
        public string Balance { get; set; }

        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }
    }

    public class DiscountBasketResponse
    {
        /// <summary>
        /// DiscountBasketItems starts as an empty list, so a response without discount_basket_items
        /// still yields an enumerable; an explicit JSON null can still replace it with null.
        /// </summary>
        public DiscountBasketResponse()
        {
            DiscountBasketItems = new List<DiscountBasketItem>();
        }

        [JsonProperty(PropertyName = "redemption_ref")]
        public string RedemptionRef { get; set; }

        /// <summary>
        /// Non-nullable: a missing created_at reads as DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty(PropertyName = "discount_basket_items")]
        public IEnumerable<DiscountBasketItem> DiscountBasketItems { get; set; }
    }

    public class DiscountLookupResponse
    {
        /// <summary>
        /// Both lists start empty, so the same rule as DiscountBasketResponse holds: absent keys
        /// leave empty sequences, and an explicit null sets null.
        /// </summary>
        public DiscountLookupResponse()
        {
            SelectedDiscounts = new List<DiscountBasketItem>();

            UnselectedDiscounts = new List<DiscountBasketItem>();
        }

        [JsonProperty(PropertyName = "selected_discounts")]
        public IEnumerable<DiscountBasketItem> SelectedDiscounts { get; set; }
        [JsonProperty(PropertyName = "unselected_discounts")]
        public IEnumerable<DiscountBasketItem> UnselectedDiscounts { get; set; }

        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUID { get; set; }
        /// <summary>
        /// Reads as false when the locked key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "locked")]
        public bool Locked { get; set; }
    }

    public class ErrorResponse
    {
        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }
    }

    /// <summary>
    /// Unlike ErrorResponse above, it has no JSON mapping; its single Message keeps the
    /// serializer's default name.
    /// </summary>
    public class Error
    {
        public string Message { get; set; }
    }

    public class LocationConfigResponse
    {
        /// <summary>
        /// Almost every setting arrives as text, including flag- and interval-like values such as
        /// print_barcodes and update_interval, so they need parsing before use as numbers or flags;
        /// only multiple_redemption_on_location is a typed nullable bool.
        /// </summary>
        [JsonProperty(PropertyName = "log_level")]
        public string LogLevel { get; set; }

        [JsonProperty(PropertyName = "print_barcodes")]
        public string PrintBarcode { get; set; }

        [JsonProperty(PropertyName = "location_id")]
        public string LocationId { get; set; }

        [JsonProperty(PropertyName = "short_key")]
        public string Shortkey { get; set; }

        [JsonProperty(PropertyName = "diagnostics")]
        public string Diagnostics { get; set; }

        [JsonProperty(PropertyName = "header")]
        public string Header { get; set; }

        /// <summary>
        /// The five trailer lines come as separate keys, trailer_1 to trailer_5, each mapped to its
        /// own property.
        /// </summary>
        [JsonProperty(PropertyName = "trailer_1")]
        public string Trailer1 { get; set; }

        [JsonProperty(PropertyName = "trailer_2")]
        public string Trailer2 { get; set; }

        [JsonProperty(PropertyName = "trailer_3")]
        public string Trailer3 { get; set; }

        [JsonProperty(PropertyName = "trailer_4")]
        public string Trailer4 { get; set; }

        [JsonProperty(PropertyName = "trailer_5")]
        public string Trailer5 { get; set; }

        [JsonProperty(PropertyName = "update_interval")]
        public string UpdateInterval { get; set; }

        [JsonProperty(PropertyName = "business_name")]
        public string BusinessName { get; set; }

        [JsonProperty(PropertyName = "location_name")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "send_to_datasink")]
        public string SendToDataSink { get; set; }

        [JsonProperty(PropertyName = "multiple_redemption_on_location")]
        public bool? MultipleRedemptionOnLocation { get; set; }
    }

    public class ProgramMetaResponse
    {
        /// <summary>
        /// Redeemables starts empty, so the list can be used when the JSON omits redeemables.
        /// </summary>
        public ProgramMetaResponse()
        {
            Redeemables = new List<RedeemDetail>();
        }

        [JsonProperty(PropertyName = "minimum_payable_price")]
        public double? MinimumPayablePrice { get; set; }

        [JsonProperty(PropertyName = "maximum_discountable_quantity")]
        public double? MaximumDiscountableQuantity { get; set; }

        [JsonProperty(PropertyName = "program_type")]
        public string ProgramType { get; set; }

        [JsonProperty(PropertyName = "points_conversion_type")]
        public string PointsConversionType { get; set; }

        [JsonProperty(PropertyName = "visits_per_card")]
        public int? VisitsPerCard { get; set; }

        [JsonProperty(PropertyName = "card_redemption_value")]
        public double? CardRedemptionValue { get; set; }

        [JsonProperty(PropertyName = "minimum_visit_amount")]
        public double? MinimumVisitAmount { get; set; }

        [JsonProperty(PropertyName = "minimum_visit_hours")]
        public int? MinimumVisitHours { get; set; }

        [JsonProperty(PropertyName = "minimum_age_to_signup")]
        public int? MinimumAgeToSignup { get; set; }

        [JsonProperty(PropertyName = "earning_unit")]
        public string EarningUnit { get; set; }

        /// <summary>
        /// Non-nullable like the bools and MaxRedemptionLimit below: when their keys are absent
        /// they read as 0 or false, not null, so an absent setting looks the same as one turned
        /// off.
        /// </summary>
        [JsonProperty(PropertyName = "currency_earned")]
        public double CurrencyEarned { get; set; }

        [JsonProperty(PropertyName = "points_conversion_threshold")]
        public int? PointsConversionThreshold { get; set; }

        [JsonProperty(PropertyName = "redemption_expiry_minutes")]
        public int? RedemptionExpiryMinutes { get; set; }

        /// <summary>
        /// Here pending_points is a bool, while Balance maps the same key to a nullable double.
        /// </summary>
        [JsonProperty(PropertyName = "pending_points")]
        public bool PendingPoints { get; set; }

        [JsonProperty(PropertyName = "pending_points_duration")]
        public int? PendingPointsDuration { get; set; }

        [JsonProperty(PropertyName = "configurable_default_time_eod")]
        public string ConfigurableDefaultTimeEOD { get; set; }

        [JsonProperty(PropertyName = "autocreate_user_phone")]
        public bool AutoCreateUserPhone { get; set; }

        [JsonProperty(PropertyName = "coupon_prefix")]
        public string CouponPrefix { get; set; }

        [JsonProperty(PropertyName = "redeemables")]
        public List<RedeemDetail> Redeemables { get; set; }

        [JsonProperty(PropertyName = "auto_redemption")]
        public bool? AutoRedemption { get; set; }

        [JsonProperty(PropertyName = "multiple_redemptions_enabled")]
        public bool MultipleRedemptionsEnabled { get; set; }

        [JsonProperty(PropertyName = "stack_discounting_enabled")]
        public bool StackDiscountingEnabled { get; set; }

        /// <summary>
        /// The JSON key is matched exactly as spelled in the attribute, so the wire name stays
        /// item_qualifyier_recycling whatever the property is called.
        /// </summary>
        [JsonProperty(PropertyName = "item_qualifyier_recycling")]
        public bool ItemQualifierRecycling { get; set; }

        [JsonProperty(PropertyName = "max_redemption_limit")]
        public int MaxRedemptionLimit { get; set; }
    }

    public class PaymentResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "payee_email_address")]
        public string PayeeEmailAddress { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }

        [JsonProperty(PropertyName = "payment_reference_id")]
        public string PaymentReferenceId { get; set; }

        [JsonProperty(PropertyName = "payment_transaction_id")]
        public string PaymentTransactionId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "response_message")]
        public string ResponseMessage { get; set; }

        /// <summary>
        /// Both timestamps are non-nullable and read as DateTime.MinValue when missing.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime UpdatedAt { get; set; }
    }

    public class ProcessBatchRedemptionsResponse
    {
        [JsonProperty(PropertyName = "redemption_ref")]
        public string RedemptionRef { get; set; }

        /// <summary>
        /// No constructor sets these, so Success and Failures stay null when the JSON omits them,
        /// unlike the lists in the basket responses.
        /// </summary>
        [JsonProperty(PropertyName = "success")]
        public IEnumerable<DiscountBasketItem> Success { get; set; }

        [JsonProperty(PropertyName = "failures")]
        public IEnumerable<DiscountBasketItem> Failures { get; set; }
    }

    /// <summary>
    /// Generic envelope: Data holds one payload of type T beside a status and a message, and no
    /// member carries a JSON attribute.
    /// </summary>
    public class FenletecResponse<T>
    {
        public T Data { get; set; }
        public Enums.ResponseStatus Status { get; set; }
        public string Message { get; set; }
    }
    /// <summary>
    /// Same wrapper as FenletecResponse but with a list payload.
    /// </summary>
    public class FenletecAdvancedResponse<T>
    {
        /// <summary>
        /// Nothing here creates the list, so Data stays null until it is assigned.
        /// </summary>
        public List<T> Data { get; set; }
        public Enums.ResponseStatus Status { get; set; }
        public string Message { get; set; }
    }

    public class RedeemDetail
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "redeemable_image_url")]
        public string RedeemableImageUrl { get; set; }

        [JsonProperty(PropertyName = "redeemable_properties")]
        public string RedeemableProperties { get; set; }

        /// <summary>
        /// The redeemable id is kept as a string, while ApplicableReward reads its id as a long.
        /// </summary>
        [JsonProperty(PropertyName = "redeemable_id")]
        public string RedeemableId { get; set; }

        /// <summary>
        /// Nullable, so a redeemable without a points requirement keeps null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "points_required_to_redeem")]
        public int? PointsRequiredToRedeem { get; set; }

        [JsonProperty(PropertyName = "meta_data")]
        public string MetaData { get; set; }
    }
}
