/*
 * Holds the relative paths of the loyalty API's endpoints as compile-time constants. Each path
 * starts with a slash and has none at the end, so joining one to a base without a trailing slash
 * gives a single separator: /api/pos plus /users/find gives /api/pos/users/find. Being const, the
 * values are compiled into callers, which must be rebuilt after a change.
 */
namespace Fenletec.PosLib.Common.AppUtility
{
    /// <summary>
    /// Endpoint paths of the loyalty API. ServiceCaller appends each to BaseUrl (POSUrl + "/api/pos"),
    /// except DATASINK_API_URL, which goes to DataSinkBaseUrl (ISLUrl).
    /// </summary>
    public static class Constants
    {
        public const string PROGRAM_META_API_URL = "/meta";
        public const string LOCATION_CONFIGURATION_API_URL = "/locations/configuration";
        public const string USER_LOOKUP_API_URL = "/users/search";
        public const string USER_FIND_API_URL = "/users/find";
        public const string CREATE_USER_API_URL = "/users";
        public const string CHECKIN_API_URL = "/checkins";
        public const string CREATE_TRANSACTION_URL = "/transactions";
        public const string DATASINK_API_URL = "/receipt_details";
        public const string ACTIVE_REDEMPTIONS = "/redemptions/active";
        public const string POSSIBLE_REDEMPTION_API_URL = "/redemptions/possible";
        /// <summary>
        /// One path serves both creating and voiding a redemption, so the path alone doesn't tell
        /// the two apart.
        /// </summary>
        public const string CREATE_OR_VOID_REDEMPTION_API_URL = "/redemptions";
        public const string VOID_MULTIPLE_REDEMPTION_URL = "/redemptions/void_multiple";
        public const string BATCH_REDEMPTIONS_API_URL = "/batch_redemptions";
        public const string APPLICABLE_OFFERS_URL = "/offers/applicable";
        public const string DISCOUNT_ACTIVE_API_URL = "/discounts/active";
        public const string DISCOUNT_AUTOSELECT_API_URL = "/discounts/auto_select";
        public const string DISCOUNT_SELECT_API_URL = "/discounts/select";
        public const string DISCOUNT_UNSELECT_API_URL = "/discounts/unselect";
        public const string DISCOUNT_LOOKUP_API_URL = "/discounts/lookup";
        public const string DISCOUNT_UNLOCK_BASKET = "/discounts/unlock";
        public const string PAYMENT = "/payments";
        /// <summary>
        /// The refund and status paths sit under /payments, extending PAYMENT rather than standing
        /// apart.
        /// </summary>
        public const string PAYMENT_REFUND = "/payments/refund";
        public const string PAYMENT_STATUS = "/payments/status";
    }
}
