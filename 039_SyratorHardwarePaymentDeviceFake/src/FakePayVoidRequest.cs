/*
 * Void request under a POSRequest root with client application name and version, a RequestId and
 * the lane.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSRequest")]
    public class FakePayVoidRequest : FakePayBaseRequest
    {
        public string RequestType { get; set; }
        public string ClientApplication { get; set; }
        public string ClientApplicationVersion { get; set; }
        public string RequestId { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
