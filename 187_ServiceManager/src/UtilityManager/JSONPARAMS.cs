/*
 * Gathers many response and configuration values in one flat object: host download settings, store
 * and terminal identity, service URLs and ports, SNF limits, keys, transaction fields and device
 * details.
 */
namespace ServiceManager.UtilityManager
{
    public class JSONPARAMS
    {
        /// <summary>
        /// Software_Version and RSA_FLAG have no initializer, so they start null, while every field
        /// below starts as an empty string; a check that looks only for empty text will miss these
        /// two.
        /// </summary>
        public string Software_Version { get; set; }
        public string RSA_FLAG { get; set; }
        /// <summary>
        /// Each field is initialised to string.Empty, so reading one before it is assigned gives
        /// empty text rather than null, and string methods on it will not throw.
        /// </summary>
        public string HOST_PATH = string.Empty;
        public string RESPONSE_CODE = string.Empty;
        public string FILE_NAME = string.Empty;
        public string HOST_USERNAME = string.Empty;
        public string RESPONSE_TEXT = string.Empty;
        public string HOST_IP = string.Empty;
        public string HOST_PASSWORD = string.Empty;
        public string HOST_PORT = string.Empty;
        public string STORE_ID = string.Empty;
        public string MERCHANT_ID = string.Empty;
        public string TERMINAL_ID = string.Empty;
        public string ZIP_CODE = string.Empty;
        public string SERIAL_NUMBER = string.Empty;
        public string SMPrimaryURL = string.Empty;
        public string SMSecondaryURL = string.Empty;
        public string GALDENO_SECONDARY_PORT = string.Empty;
        public string GALDENO_PRIMARY_PORT = string.Empty;
        public string GALDENO_SECONDARY_URL = string.Empty;
        public string GALDENO_PRIMARY_URL = string.Empty;
        public string ALLOW_SNF = string.Empty;
        public string SNF_TRANSACTION_LIMIT = string.Empty;
        public string SNF_BATCH_LIMIT = string.Empty;
        /// <summary>
        /// Download date and time are separate text fields with no format enforced here.
        /// </summary>
        public string DownloadDate = string.Empty;
        public string DownloadTime = string.Empty;
        public string EventType = string.Empty;
        public string AES_KEY = string.Empty;
        public string RSA_KEY = string.Empty;
        public string AUTH_TIMEOUT = string.Empty;
        /// <summary>
        /// Ticket numbers, amounts and sequence numbers are also kept as text, so totals or numeric
        /// comparisons need conversion first.
        /// </summary>
        public string OL_GALDENOTICKETNO = string.Empty;
        public string TRANSAMOUNT = string.Empty;
        public string TRANSTOTALAMOUNT = string.Empty;
        public string TRANSTYPE = string.Empty;
        public string CARDHOLDERIDCODE = string.Empty;
        public string REVERSALIDENTIFIER = string.Empty;
        public string REVERSALREASON = string.Empty;
        public string TRANSSEQUENCENUMBER = string.Empty;
        public string OF_GALDENOTICKETNO = string.Empty;
        public string OFFLINETICKETNO = string.Empty;
        public string ORIGNALOFFLINETICKETNO = string.Empty;
        /// <summary>
        /// PORT_NUMBER, HOST_PORT and HOSTPORT are distinct fields, and setting one does not change
        /// the others.
        /// </summary>
        public string PORT_NUMBER = string.Empty;

        public string ISPAYMENT_TID = string.Empty;
        public string TID_TYPE = string.Empty;
        public string SM_ALLOWED = string.Empty;
        public string SM_DEVICECODE = string.Empty;
        public string HOSTPORT = string.Empty;
        public string SOURCEPORT = string.Empty;
        public string CURRENTAPPLICATIONVERSION = string.Empty;
        public string MACADDRESS = string.Empty;
        public string APPLICATIONNAME = string.Empty;
        public string OSVERSION = string.Empty;
        public string CONNECTIONTYPE = string.Empty;
        public string IS_ADE_AVAILABLE = string.Empty;
        public string CURRENCYCODE = string.Empty;
        public string AutoDownloadFlag = string.Empty;
        public string DownloadType = string.Empty;
        public string LanguageIndicator = string.Empty;
        public string ADA_DATA  = string.Empty;
        public string JobId = string.Empty;

    }
}
