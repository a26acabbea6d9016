using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Shares the POSRequest root with the other terminal requests; RequestType tells them apart.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayAdjustRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
