/*
 * Refund request under a POSRequest root with charge and tax amounts, card number, a RequestId and
 * the lane.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSRequest")]
    public class FakePayRefundRequest : FakePayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string RequestId { get; set; }
        public string CardNumber { get; set; }
        public decimal TaxAmount { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
