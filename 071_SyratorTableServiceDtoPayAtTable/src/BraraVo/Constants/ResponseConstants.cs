/*
 * Root element names for the six response messages, one for each request root in RequestConstants.
 * Each is formed by replacing Request with Response in the name.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class ResponseConstants
    {
        public const string CheckConfirmationResponseXmlRoot = "CheckConfirmationResponse";
        public const string CloseCheckResponseXmlRoot = "CloseCheckResponse";
        public const string GetCheckDetailResponseXmlRoot = "GetCheckDetailResponse";
        public const string GetConfigResponseXmlRoot = "GetConfigResponse";
        public const string LoginResponseXmlRoot = "LoginResponse";
        public const string PaymentConfirmationResponseXmlRoot = "PaymentConfirmationResponse";
    }
}
