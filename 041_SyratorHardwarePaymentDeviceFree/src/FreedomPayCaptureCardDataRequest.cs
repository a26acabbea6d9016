using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Asks the terminal to read a card without charging it; the reply is
    /// FreedomPayCaptureCardDataResponse.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayCaptureCardDataRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
