/*
 * Gathers snake_case name strings in one internal static class, so only code in this assembly can
 * refer to them. Every member is a const string, so the compiler copies each literal into the code
 * that uses it, and the class holds no instances or changing state. Several constant names differ
 * from their values, so look a constant up by its string value rather than assuming the name
 * mirrors it.
 */
using System;

namespace Pos.Loyalty.Fenletec.Client
{
    internal static class FenletecFieldNames
    {
        public const string Amount = "amount";
        public const string CardNumber = "card_number";
        public const string Category = "category";
        public const string CCLast4 = "cc_last4";
        public const string CreatedAt = "created_at";
        public const string CurrencyCode = "currency_code";
        public const string Description = "description";
        public const string DiscountAmount = "discount_amount";
        public const string DiscountType = "discount_type";
        public const string Email = "email";
        public const string EmployeeId = "employee_id";
        public const string EmployeeName = "employee_name";
        public const string Error = "error";
        public const string FirstName = "first_name";
        /// <summary>
        /// The value carries a _tz suffix that the constant name drops; StartDate follows the same
        /// pattern.
        /// </summary>
        public const string EndDate = "end_date_tz";
        public const string Id = "id";
        public const string Image = "image";
        public const string ItemAmount = "item_amount";
        public const string ItemName = "item_name";
        /// <summary>
        /// The value is abbreviated to item_qty, unlike the spelled-out member name.
        /// </summary>
        public const string ItemQuantity = "item_qty";
        public const string LastName = "last_name";
        public const string LocationKey = "location_key";
        public const string MenuFamily = "menu_family";
        public const string MenuItemId = "menu_item_id";
        public const string MenuItems = "menu_items";
        /// <summary>
        /// Differs from MenuItems only by the trailing [] characters, so the two are separate
        /// names; swapping one for the other changes the emitted string.
        /// </summary>
        public const string MenuItems2 = "menu_items[]";
        public const string MenuItemType = "menu_item_type";
        public const string MenuMajorGroup = "menu_major_group";
        public const string Name = "name";
        public const string Payable = "payable";
        public const string PayeeEmailAddress = "payee_email_address";
        public const string PaymentReferenceId = "payment_reference_id";
        public const string PaymentTransactionId = "payment_transaction_id";
        public const string PaymentType = "payment_type";
        public const string CardType = "card_type";
        public const string PaymentMode = "payment_mode";
        public const string Process = "process";
        public const string Phone = "phone";
        public const string Points = "points";
        public const string PointsAdded = "points_added";
        public const string PosType = "pos_type";
        public const string PosVersion = "pos_version";
        public const string FenletecKey = "fenletec_key";
        /// <summary>
        /// Despite the Native in its name, this holds the plain qr_code string, which is distinct
        /// from QRCode, whose value is user_as_qrcode.
        /// </summary>
        public const string QrCodeNative = "qr_code";
        /// <summary>
        /// Holds the same string as UserAsQRCode, so either constant yields identical output;
        /// editing one leaves the other unchanged.
        /// </summary>
        public const string QRCode = "user_as_qrcode";
        public const string ReceiptAmount = "receipt_amount";
        public const string ReceiptDateTime = "receipt_datetime";
        public const string RedeemableId = "redeemable_id";
        public const string RedeemableProperties = "redeemable_properties";
        public const string RedeemedPoints = "redeemed_points";
        public const string RedemptionAmount = "redemption_amount";
        public const string RedemptionCode = "redemption_code";
        public const string RedemptionId = "redemption_id";
        public const string Registered = "registered";
        public const string ResponseMessage = "response_message";
        public const string RevenueCode = "revenue_code";
        public const string RevenueId = "revenue_id";
        public const string RewardId = "reward_id";
        /// <summary>
        /// The value omits the word gift and reads selected_card_number.
        /// </summary>
        public const string SelectedGiftCardNumber = "selected_card_number";
        public const string SelectedRedeemableId = "selected_redeemable_id";
        public const string SelectedRewardId = "selected_reward_id";
        /// <summary>
        /// The value uses the short form sequence_no; TransactionNumber likewise ends in _no.
        /// </summary>
        public const string SequenceNumber = "sequence_no";
        public const string SerialNumber = "serial_number";
        public const string SingleScanToken = "single_scan_token";
        public const string StartDate = "start_date_tz";
        public const string Status = "status";
        public const string SubtotalAmount = "subtotal_amount";
        public const string TransactionNumber = "transaction_no";
        public const string Type = "type";
        public const string UpdatedAt = "updated_at";
        /// <summary>
        /// Duplicates the QRCode string, so a search by value finds both constants.
        /// </summary>
        public const string UserAsQRCode = "user_as_qrcode";
        public const string UserDigest = "user_digest";
        public const string AppleNfcData = "apple_nfc_data";
        public const string PaymentDate = "payment_date";
        public const string SingleScanCode = "single_scan_code";
        public const string MinimumPayablePrice = "minimum_payable_price";
        public const string MaximumDiscountableQuantity = "maximum_discountable_quantity";
        public const string ProgramType = "program_type";
        public const string PointsConversionType = "points_conversion_type";
        public const string VisitsPerCard = "visits_per_card";
        public const string CardRedemptionValue = "card_redemption_value";
        public const string MinimumVisitAmount = "minimum_visit_amount";
        public const string MinimumVisitHours = "minimum_visit_hours";
        public const string MinimumAgeToSignup = "minimum_age_to_signup";
        public const string EarningUnit = "earning_unit";
        public const string CurrencyEarned = "currency_earned";
        public const string PointsConversionThreshold = "points_conversion_threshold";
        public const string RedemptionExpiryMinutes = "redemption_expiry_minutes";
        public const string PendingPoints = "pending_points";
        public const string PendingPointsDuration = "pending_points_duration";
        public const string ConfigurableDefaultTimeEOD = "configurable_default_time_eod";
        public const string AutocreateUserPhone = "autocreate_user_phone";
        public const string CouponPrefix = "coupon_prefix";
        public const string RedeemableImageUrl = "redeemable_image_url";
        public const string PointsRequiredToRedeem = "points_required_to_redeem";
    }
}
