/*
 * Holds the human-readable text for outcomes as string constants, most of them named the same as a
 * ResponseCode constant. Casing is mixed, some entries in capitals and some in sentence case, and
 * nothing here normalizes it, so ordinary string equality against these values is case-sensitive.
 * Some entries have no code of the same name, such as POS_NOT_READY, INVALID_PIN and the
 * PRIMARY_CONNECTED and SECONDARY_CONNECTED status texts.
 */
namespace TransactionManager.MessageBuilder
{
    /// <summary> 
    /// Response Message :: AP_T-S_T v1.2
    /// </summary>
    public static class ResponseMessage
    {
        #region Operation Type 00x
        public const string APPROVAL = "APPROVAL";
        /// <summary>
        /// These texts sit in the 00x region, yet ADSDK_NOT_INITIALIZED, ADSDK_INTT_FAILED and
        /// AESDK_NOT_REGISTERED pair by name with 40050, 40051 and 40019, so region placement here
        /// does not follow the code values.
        /// </summary>
        public const string ADSDK_NOT_INITIALIZED = "ADSDK NOT INITIALIZED";
        public const string ADSDK_INTT_FAILED = "ADSDK INIT FAILED";
        /// <summary>
        /// Holds a status word rather than an error text, and no ResponseCode constant shares its
        /// name.
        /// </summary>
        public const string AESDK_CURRENT_STATUS = "ALIVE";
        public const string APPROVAL_ALREADY_REGISTERED = "APPROVAL - ALREADY REGISTERED";
        public const string AESDK_NOT_REGISTERED = "AESDK NOT REGISTERED";
        #endregion /* Operation Type 00X */

        #region Operation Type 40X
        public const string ADE_NOT_PRESENT = "ADE NOT PRESENT";
        public const string AESDK_REG_FAILED = "AESDK REG FAILED";
        public const string ADE_INSTALL_FAILED = "ADE INSTALL FAILED";
        public const string AUTO_UPGRADE_IS_IN_PROGRESS = "Auto Upgrade is in progress";
        public const string BATCH_UPLOAD_IS_IN_PROGRESS = "Batch Upload is in progress";
        public const string SDK_REGISTRATION_IS_IN_PROGRESS = "SDK Registration Is In Progress";


        public const string CONFIG_FILE_NOT_FOUND = "CONFIG FILE NOT FOUND";

        public const string POS_NOT_READY = "POS NOT READY";
        public const string BELTETRA_NOT_READY = "BELTETRA NOT READY";
        public const string BELTETRA_IS_BUSY = "BELTETRA IS BUSY";

        public const string CALL_FOR_AUTH = "CALL FOR AUTH";
        public const string BELTETRA_REG_FAILED = "BELTETRA REG FAILED";
        public const string COMMUNICATION_ERROR = "COMMUNICATION ERROR";
        public const string BELTETRA_CONNECTION_FAIL = "BELTETRA CONNECTION FAIL";
        /// <summary>
        /// Unlike the other entries, this is a full sentence with an instruction for the user; it
        /// pairs by name with ResponseCode 40052.
        /// </summary>
        public const string CONFIGURATION_MISMATCH = "Configuration mismatch, please contact help desk";


        public const string FILE_EXPANSION_FAILURE = "FILE EXPANSION FAILURE";
        public const string GET_ONLY_PARAMETER = "GET ONLY PARAMETER";
        public const string HOST_TRANSACTION_TIMEOUT = "HOST TRANSACTION TIMEOUT";
        public const string HSM_NOT_REACHABLE = "HSM NOT REACHABLE";
        public const string HSM_FAILED_TO_RESPONSE = "HSM FAILED TO RESPONSE";
        public const string HSM_DECRYPTION_FAILED = "HSM DECRYPTION FAILED";
        public const string INVALID_BELTETRA_ID = "INVALID BELTETRA ID";
        public const string INVALID_REQUEST_FIELD = "Invalid Request Field";
        public const string INVALID_PIN = "INVALID PIN";
        public const string INVALID_PED_RESPONSE = "Invalid PED Response";
        public const string INVALID_SERVER_RESPONSE = "INVALID SERVER RESPONSE";
        /// <summary>
        /// The name and the text differ: the stored text is REQUEST PARSING FAILED, so a search by
        /// text will not find this name.
        /// </summary>
        public const string INVALID_REQUEST_FORMAT = "REQUEST PARSING FAILED";
        public const string PRIMARY_CONNECTED = "Primary Connected Successfully";
        public const string PROCESSOR_NOT_REACHABLE = "PROCESSOR NOT REACHABLE";
        public const string PLEASE_TRY_AGAIN_512 = "PLEASE TRY AGAIN 512";
        public const string PLEASE_TRY_AGAIN_561 = "PLEASE TRY AGAIN 561";
        public const string PLEASE_TRY_AGAIN_478 = "PLEASE TRY AGAIN 478";
        public const string PLEASE_TRY_AGAIN_351 = "PLEASE TRY AGAIN 351";


        public const string RESPONSE_TIMEOUT = "RESPONSE TIMEOUT";
        public const string REQUEST_BYPASSED = "REQUEST BYPASSED";
        public const string REQUEST_NOT_SUPPORTED = "REQUEST NOT SUPPORTED";
        public const string LOG_DOWNLOAD_IS_IN_PROGRESS = "Log download is in progress";
        public const string SECONDARY_CONNECTED = "Secondary connected Successfully";
        public const string PARAM_COUNT_LIMIT_EXCEEDED = "Parameter Count Limit Exceeded";
        public const string TIME_OUT_OR_INVALID_SERVER_RESPONE_ERROR = "TIME OUT/INVALID SERVER RESPONE ERROR";
        public const string NO_RESPONSE_FROM_PROCESSOR = "NO RESPONSE FROM PROCESSOR";

        
        #endregion /* Operation Type 40X */
      
        /// <summary>
        /// Ends with "for " and a trailing space, so it reads as complete only with a field name or
        /// other text appended after it.
        /// </summary>
        public const string MANDATORY_FIELD_MISSING = "Mandatory data not entered for ";
        public const string ADSDK_INTERNAL_ERROR = "ADSDK Internal Error";
      
        #region Railway
        public const string INVALID_PLANNUMBER_LENGTH = "INVALID PLANNUMBER LENGTH";
        #endregion

        public const string INVALID_APPROVALCODE_LENGTH = "INVALID APPROVALCODE LENGTH";

        /// <summary>
        /// Wording differs from BELTETRAResponseMessage.OFFLINE_AMOUNT_LIMIT_EXCEEDED, so the two are
        /// not interchangeable in comparisons.
        /// </summary>
        public const string OFFLINE_LIMIT_EXCEEDED = "OFFLINE AMOUNT LIMIT EXCEEDED";

        public const string OFFLINE_TRANSACTION_COUNT_EXCEEDED = "Offline Transaction Count Exceeded";

        public const string TOKEN_MISMATCH = "Token Mismatch";
        public const string UNKNOWN_CARD_ENTRY_MODE = "Unknown Card Entry Mode";
        public const string REQUEST_VALIDATION_FAILED = "REQUEST VALIDATION FAILED";
        public const string INVALID_TRANSACTION_TYPE = "Invalid Transaction Type";
        public const string CARD_REMOVED = "Card Removed";
        public const string CARD_READ_ERROR = "Card Read Error";

        public const string UnableToConnect = "Unable To Connect";
        /// <summary>
        /// Same text as CALL_FOR_AUTH, so the two are interchangeable by value.
        /// </summary>
        public const string CallForAuth = "CALL FOR AUTH";

        /// <summary>
        /// These four validation texts have no ResponseCode constant of the same name.
        /// </summary>
        public const string INVALID_KI_LENGTH = "INVALID KI LENGTH";
        public const string INVALID_KITYPE_LENGTH = "INVALID KITYPE LENGTH";
        public const string INVALID_KEYED_ENTRY_MODE = "INVALID KEYED ENTRY MODE";
        public const string CONDITIONAL_VALIDATION_FAILED = "CONDITIONAL VALIDATION FAILED";

        #region PUSH action codes & Status Messages
        
        public const string FIRMWARE_PUSH_FAILURE = "Firmware Push Failure";
        public const string TRIGGER_NOT_FOUND = "Trigger Not Found";
        #endregion

        #region TMK_UPDATE action codes & Status Messages
        public const string INVALID_GALDENO_TICKET_NUMBER = "INVALID GALDENO TICKET NUMBER";
        public const string APPROVAL_CODE_VALIDATION_FAILED = "APPROVAL CODE VALIDATION FAILED";
        /// <summary>
        /// Pairs by name with ResponseCode 40056; the text uses a literal dollar sign and 0.00.
        /// </summary>
        public const string ZERO_DOLLER_TRANSACTION_NOT_ALLOWED = "$0.00 TRANSACTION NOT ALLOWED";
        /// <summary>
        /// Its ResponseCode counterpart is the two-digit 65, unlike the five-digit codes paired
        /// with the other texts in this region.
        /// </summary>
        public const string PROCESSOR_DRIVEN_CONTACTLESS_FAILED = "Chip Read Req., Insert Card";
        #endregion
    }
}
