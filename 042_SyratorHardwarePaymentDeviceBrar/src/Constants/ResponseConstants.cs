namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Response constants which are used in IADSDK responses.
    /// </summary>
    public class ResponseConstants
    {
        /// <summary>
        /// Returns the value of check confirmation constant.
        /// </summary>
        public const string CheckConfirmationResponseXmlRoot = "CheckConfirmationResponse";

        /// <summary>
        /// Returns the value of close check constant.
        /// </summary>
        public const string CloseCheckResponseXmlRoot = "CloseCheckResponse";

        /// <summary>
        /// Returns the value of get check detail constant.
        /// </summary>
        public const string GetCheckDetailResponseXmlRoot = "GetCheckDetailResponse";

        /// <summary>
        /// Returns the value of get config constant.
        /// </summary>
        public const string GetConfigResponseXmlRoot = "GetConfigResponse";

        /// <summary>
        /// Returns the value of login constant.
        /// </summary>
        public const string LoginResponseXmlRoot = "LoginResponse";

        /// <summary>
        /// Returns the value of payment confirmation constant.
        /// </summary>
        public const string PaymentConfirmationResponseXmlRoot = "PaymentConfirmationResponse";
    }
}
