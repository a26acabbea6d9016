/*
 * Names the XML root element of each request type. Each request's XmlRootName returns its entry
 * here, and some requests also pass it to XmlRoot, so renaming an entry changes the name used on
 * the wire.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class RequestConstants
    {
        public const string CheckConfirmationRequestXmlRoot = "CheckConfirmationRequest";
        public const string CloseCheckRequestXmlRoot = "CloseCheckRequest";
        public const string GetCheckDetailRequestXmlRoot = "GetCheckDetailRequest";
        public const string GetConfigRequestXmlRoot = "GetConfigRequest";
        public const string LoginRequestXmlRoot = "LoginRequest";
        public const string PaymentConfirmationRequestXmlRoot = "PaymentConfirmationRequest";
    }
}
