/*
 * Adjust request serialized under a POSRequest root, adding a request type and lane to the base
 * fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSRequest")]
    public class FakePayAdjustRequest : FakePayBaseRequest
    {
        public string RequestType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
