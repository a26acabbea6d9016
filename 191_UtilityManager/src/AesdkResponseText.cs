/*
 * Holds readable messages whose names mostly mirror the constants in AesdkResponseCode. Each is a
 * const string, so its value is built into callers at compile time, and an edit needs those
 * callers rebuilt. Some messages have no code constant of the same name, such as the
 * already-registered approval, the connection notices and the status word. Letter case differs
 * from entry to entry, so an exact comparison must match each text as written.
 */
namespace UtilityManager
{
    public static class AesdkResponseText
    {
        public const string APPROVAL = "APPROVAL";
        /// <summary>
        /// Approval message with no code constant of its own name. It begins with the same word as
        /// APPROVAL, so a prefix match on that word accepts both.
        /// </summary>
        public const string APPROVAL_ALREADY_REGISTERED = "APPROVAL - ALREADY REGISTERED";
        public const string CONFIG_FILE_NOT_FOUND = "CONFIG FILE NOT FOUND";
        public const string REQUEST_VALIDATION_FAILED = "REQUEST VALIDATION FAILED";
        public const string BELTETRA_NOT_READY = "BELTETRA NOT READY";
        public const string RESPONSE_TIMEOUT = "RESPONSE TIMEOUT";
        public const string REQUEST_BYPASSED = "REQUEST BYPASSED";
        public const string BELTETRA_IS_BUSY = "BELTETRA IS BUSY";
        public const string REQUEST_NOT_SUPPORTED = "REQUEST NOT SUPPORTED";
        public const string INVALID_REQUEST = "INVALID REQUEST";
        /// <summary>
        /// Unlike most entries this one is in mixed case. Default string equality in .NET is
        /// ordinal, so an upper-case form of this text would not match.
        /// </summary>
        public const string PARAM_COUNT_LIMIT_EXCEEDED = "Parameter Count Limit Exceeded";
        public const string OFFLINE_LIMIT_EXCEEDED = "OFFLINE AMOUNT LIMIT EXCEEDED";
        public const string HOST_TRANSACTION_TIMEOUT = "HOST TRANSACTION TIMEOUT";
        public const string AESDK_NOT_REGISTERED = "AESDK NOT REGISTERED";
        public const string AESDK_REG_FAILED = "AESDK REG FAILED";
        public const string INVALID_REQUEST_FIELD = "Invalid Request Field";
        public const string INVALID_BELTETRA_ID = "INVALID BELTETRA ID";
        public const string BELTETRA_CONNECTION_FAIL = "BELTETRA CONNECTION FAIL";
        public const string INVALID_PED_RESPONSE = "Invalid PED Response";
        public const string BATCH_UPLOAD_IS_IN_PROGRESS = "Batch Upload is in progress";
        public const string AUTO_UPGRADE_IS_IN_PROGRESS = "Auto Upgrade is in progress";
        public const string LOG_DOWNLOAD_IS_IN_PROGRESS = "Log download is in progress";
        public const string SDK_REGISTRATION_IS_IN_PROGRESS = "SDK Registration is in progress";
        /// <summary>
        /// The slash is part of the text. By name this pairs with code 40002, which
        /// COMMUNICATION_ERROR also uses, so the code alone cannot pick between this and the next
        /// message.
        /// </summary>
        public const string TIME_OUT_OR_INVALID_SERVER_RESPONE_ERROR = "TIME OUT/INVALID SERVER RESPONE ERROR";
        public const string COMMUNICATION_ERROR = "COMMUNICATION ERROR";
        public const string INVALID_SERVER_RESPONSE = "INVALID SERVER RESPONSE";
        /// <summary>
        /// Connection notices with no code constant of the same name.
        /// </summary>
        public const string PRIMARY_CONNECTED = "Primary Connected Successfully";
        public const string SECONDARY_CONNECTED = "Secondary connected Successfully";
        public const string ADSDK_NOT_INITIALIZED = "ADSDK NOT INITIALIZED";
        public const string ADSDK_INTT_FAILED = "ADSDK INIT FAILED";
        public const string CHIP_CARD_NOT_REMOVED = "Chip Card Not Removed";
        /// <summary>
        /// The message is longer than its name and contains a comma, which matters to anything that
        /// splits message text on commas.
        /// </summary>
        public const string CONFIGURATION_MISMATCH = "Configuration mismatch, please contact help desk";
        /// <summary>
        /// Holds a status value rather than an error message.
        /// </summary>
        public const string AESDK_CURRENT_STATUS = "ALIVE";
        public const string GET_ONLY_PARAMETER = "GET ONLY PARAMETER";
        public const string ADE_NOT_PRESENT = "ADE NOT PRESENT";
        public const string ADE_INSTALL_FAILED = "ADE INSTALL FAILED";
        public const string BELTETRA_REG_FAILED = "BELTETRA REG FAILED";
        public const string FILE_EXPANSION_FAILURE = "FILE EXPANSION FAILURE";
        public const string TRIGGER_NOT_FOUND = "TRIGGER NOT FOUND";
        public const string INVALID_KEYED_ENTRY_MODE = "INVALID KEYED ENTRY MODE";
        public const string CONDITIONAL_VALIDATION_FAILED = "CONDITIONAL VALIDATION FAILED";
        public const string INVALID_GALDENO_TICKET_NUMBER = "INVALID GALDENO TICKET NUMBER";
        public const string FIRMWARE_PUSH_FAILURE = "FIRMWARE PUSH FAILURE";
        public const string APPROVAL_CODE_VALIDATION_FAILED = "APPROVAL CODE VALIDATION FAILED";
        /// <summary>
        /// The dollar amount is fixed literal text, not filled in from a value.
        /// </summary>
        public const string ZERO_DOLLER_TRANSACTION_NOT_ALLOWED = "$0.00 TRANSACTION NOT ALLOWED";
        /// <summary>
        /// Ends with a period, unlike the others, and has no code constant of the same name.
        /// </summary>
        public const string DECLINED_DB_INSERTION_FAILED = "DECLINED - Error in Data Insertion.";
        public const string CALL_FOR_AUTH = "CALL FOR AUTH";
    }
}
