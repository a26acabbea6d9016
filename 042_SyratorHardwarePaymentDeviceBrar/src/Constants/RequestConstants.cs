namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Collection of the all constant values for required for requests.
    /// </summary>
    public class RequestConstants
    {
        /// <summary>
        /// Check confirmation request root element.
        /// </summary>
        public const string CheckConfirmationRequestXmlRoot = "CheckConfirmationRequest";

        /// <summary>
        /// Close check request root element.
        /// </summary>
        public const string CloseCheckRequestXmlRoot = "CloseCheckRequest";

        /// <summary>
        /// Get check details request root element.
        /// </summary>
        public const string GetCheckDetailRequestRoot = "GetCheckDetailRequest";

        /// <summary>
        /// Get config request root element.
        /// </summary>
        public const string GetConfigRequestXmlRoot = "GetConfigRequest";

        /// <summary>
        /// Login  root element.
        /// </summary>
        public const string LoginRequestXmlRoot = "LoginRequest";

        /// <summary>
        /// Payment confirmation request root element.
        /// </summary>
        public const string PaymentConfirmationRequestXmlRoot = "PaymentConfirmationRequest";

        /// <summary>
        /// Request-side name for the EBT food tender. ResponseCodes uses the separate code "EBF"
        /// for the same kind.
        /// </summary>
        public const string EBTFood = "EBTFood";

        /// <summary>
        /// Request-side name for the EBT cash tender, paired with the response code "EBC".
        /// </summary>
        public const string EBTCash = "EBTCash";
    }
}
