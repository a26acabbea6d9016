/*
 * Holds the XML root element name that InitializationRequest reports.
 */
namespace Syrator.Hardware.PaymentDevice.Core.Constants
{
    public class RequestConstants
    {
        public const string InitializationRequestXmlRoot = "InitializationRequest";
    }
}
