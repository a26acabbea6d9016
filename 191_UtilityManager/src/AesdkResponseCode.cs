/*
 * Holds the result codes that responses carry, as five-digit strings. Each is a public const, so
 * its value is copied into every compiled caller, and changing one means rebuilding those callers.
 * Several names share one value, so a code alone cannot always tell which case arose.
 */
namespace UtilityManager
{
    public static class AesdkResponseCode
    {
        /// <summary>
        /// Only approval is all zeros. Each other code begins with 2, 3, 4 or 9.
        /// </summary>
        public const string APPROVAL = "00000";
        /// <summary>
        /// Shares 40005 with INVALID_PED_RESPONSE below, so both conditions report the same code.
        /// </summary>
        public const string CONFIG_FILE_NOT_FOUND = "40005";
        public const string REQUEST_VALIDATION_FAILED = "40001";
        /// <summary>
        /// This and COMMUNICATION_ERROR are both 40002. A switch with case labels on both would not
        /// compile, because C# rejects duplicate constant labels.
        /// </summary>
        public const string TIME_OUT_OR_INVALID_SERVER_RESPONE_ERROR = "40002";
        public const string COMMUNICATION_ERROR = "40002";
        public const string RESPONSE_TIMEOUT = "40003";
        public const string INVALID_SERVER_RESPONSE = "40004";
        public const string INVALID_PED_RESPONSE = "40005";
        public const string REQUEST_NOT_SUPPORTED = "40006";
        public const string INVALID_REQUEST = "40007";
        public const string PARAM_COUNT_LIMIT_EXCEEDED = "40008";
        public const string OFFLINE_LIMIT_EXCEEDED = "40010";
        public const string HOST_TRANSACTION_TIMEOUT = "40018";
        public const string AESDK_NOT_REGISTERED = "40019";
        public const string AESDK_REG_FAILED = "40020";
        public const string ADE_NOT_PRESENT = "40021";
        public const string BELTETRA_REG_FAILED = "40022";
        public const string ADE_INSTALL_FAILED = "40023";
        public const string FILE_EXPANSION_FAILURE = "40024";
        public const string ADSDK_NOT_INITIALIZED = "40050";
        public const string ADSDK_INTT_FAILED = "40051";
        public const string CONFIGURATION_MISMATCH = "40052";
        /// <summary>
        /// These four in-progress states all use 40095. Only the matching text constants tell them
        /// apart.
        /// </summary>
        public const string BATCH_UPLOAD_IS_IN_PROGRESS = "40095";
        public const string AUTO_UPGRADE_IS_IN_PROGRESS = "40095";
        public const string LOG_DOWNLOAD_IS_IN_PROGRESS = "40095";
        public const string SDK_REGISTRATION_IS_IN_PROGRESS = "40095";
        public const string INVALID_BELTETRA_ID = "40096";
        public const string BELTETRA_IS_BUSY = "40097";
        public const string BELTETRA_CONNECTION_FAIL = "40098";
        public const string BELTETRA_NOT_READY = "40099";
        /// <summary>
        /// Lies outside the 40xxx range, as do the chip-card and call-for-auth codes below.
        /// </summary>
        public const string REQUEST_BYPASSED = "99999";
        public const string CHIP_CARD_NOT_REMOVED = "30203";
        public const string FIRMWARE_PUSH_FAILURE = "40053";
        public const string TRIGGER_NOT_FOUND = "40054";
        public const string APPROVAL_CODE_VALIDATION_FAILED = "40055";
        public const string ZERO_DOLLER_TRANSACTION_NOT_ALLOWED = "40056";
        public const string CALL_FOR_AUTH = "20001";
    }
}
