/*
 * Device-info request under a POSRequest root carrying only a request type.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSRequest")]
    public class FakePaySupportDeviceInfoRequest : FakePayBaseRequest
    {
        public string RequestType { get; set; }
    }
}
