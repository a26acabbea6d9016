/*
 * Defines outcome codes as string constants, mostly five digits, grouped in regions by operation
 * type: 10xxx values under 10XX, 20xxx under 20X and 40xxx under 40X, with 99999 also placed in
 * the 40X region. Keeping the codes as strings preserves leading zeros, so APPROVAL is the text
 * 00000 rather than the number 0. Most names also appear in ResponseMessage with display text.
 * Several values are reused by more than one name, so a received code cannot always be traced back
 * to a single name.
 */
namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Response Code :: AP_T-S_T v1.2
    /// </summary>
    public static class ResponseCode
    {
        #region Operation Type 00x
        public const string APPROVAL = "00000";
        #endregion

        #region Operation Type 10XX

        public const string HOST_DECLINED = "10001";
        public const string PROCESSOR_NOT_REACHABLE = "10228";
        public const string HSM_NOT_REACHABLE = "10345";
        public const string HSM_FAILED_TO_RESPONSE = "10346";
        public const string HSM_DECRYPTION_FAILED = "10347";
        public const string PLEASE_TRY_AGAIN_351 = "10351";
        public const string PLEASE_TRY_AGAIN_478 = "10478";
        public const string PLEASE_TRY_AGAIN_512 = "10512";
        public const string PLEASE_TRY_AGAIN_561 = "10561";
        public const string NO_RESPONSE_FROM_PROCESSOR = "10597";

        #endregion /* Operation Type 10XX */

        #region Operation Type 20X
        public const string CALL_FOR_AUTH = "20001";
        public const string PROCESSOR_DECLINE = "20006";
        #endregion


        #region Operation Type 40X

        public const string REQUEST_VALIDATION_FAILED = "40001";
        public const string TIME_OUT_OR_INVALID_SERVER_RESPONE_ERROR = "40002";
        /// <summary>
        /// Same value as the line above, so the two names are interchangeable, and a switch
        /// statement can carry only one of them as a case label.
        /// </summary>
        public const string COMMUNICATION_ERROR = "40002";
        public const string RESPONSE_TIMEOUT = "40003";
        public const string INVALID_SERVER_RESPONSE = "40004";
        public const string INVALID_PED_RESPONSE = "40005";
        /// <summary>
        /// Shares 40005 with INVALID_PED_RESPONSE; ResponseMessage has distinct text for each, so
        /// the text shown depends on which name the caller used.
        /// </summary>
        public const string CONFIG_FILE_NOT_FOUND = "40005";
        public const string REQUEST_NOT_SUPPORTED = "40006";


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
        /// All four in-progress states share 40095; only the matching ResponseMessage text tells
        /// them apart.
        /// </summary>
        public const string BATCH_UPLOAD_IS_IN_PROGRESS = "40095";
        public const string AUTO_UPGRADE_IS_IN_PROGRESS = "40095";
        public const string LOG_DOWNLOAD_IS_IN_PROGRESS = "40095";
        public const string SDK_REGISTRATION_IS_IN_PROGRESS = "40095";

        public const string INVALID_BELTETRA_ID = "40096";
        public const string BELTETRA_IS_BUSY = "40097";
        public const string BELTETRA_CONNECTION_FAIL = "40098"; 
        public const string BELTETRA_NOT_READY = "40099";


        public const string REQUEST_BYPASSED = "99999";
        
        #endregion

        /// <summary>
        /// This value matches "40011" exactly.
        /// </summary>
        public const string OFFLINE_TRANSACTION_COUNT_EXCEEDED = "40011";

        /// <summary>
        /// Reuses 20001, the value of CALL_FOR_AUTH.
        /// </summary>
        public const string INVALID_PLANNUMBER_LENGTH = "20001";

        public const string TOKEN_MISMATCH = "40080";

        public const string INVALID_TRANSACTION_TYPE = "40078";
        public const string CARD_REMOVED = "40064";
        public const string CARD_READ_ERROR = "40089";

        #region response code in success blk
        /// <summary>
        /// These three are two or three digits long, unlike the five-digit codes; the first two
        /// equal the leading digits of the 20xxx and 10xxx codes.
        /// </summary>
        public const string ProcessorDecline = "20";
        public const string HostDecline = "10";
        public const string InvalidRequest = "211";
        #endregion

        /// <summary>
        /// Shares 40080 with TOKEN_MISMATCH.
        /// </summary>
        public const string KI_Data_Error = "40080";
        public const string INVALID_REQUEST_FIELD = "40007";

        public const string PARAM_COUNT_LIMIT_EXCEEDED = "40008";

        #region PUSH action codes & Status Messages

        public const string FIRMWARE_PUSH_FAILURE = "40053";
        public const string TRIGGER_NOT_FOUND = "40054";
        #endregion

        #region TMK_UPDATE action codes & Status Messages

        /// <summary>
        /// Holds text identical to ResponseMessage.INVALID_GALDENO_TICKET_NUMBER rather than a
        /// numeric code.
        /// </summary>
        public const string INVALID_GALDENO_TICKET_NUMBER = "INVALID GALDENO TICKET NUMBER";
        public const string APPROVAL_CODE_VALIDATION_FAILED = "40055";
        public const string ZERO_DOLLER_TRANSACTION_NOT_ALLOWED = "40056";
        /// <summary>
        /// Two digits long, unlike the other codes in this region.
        /// </summary>
        public const string PROCESSOR_DRIVEN_CONTACTLESS_FAILED = "65";

        #endregion
    }
}
