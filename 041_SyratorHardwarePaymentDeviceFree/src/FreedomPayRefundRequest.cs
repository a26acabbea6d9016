using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Refund that points back to an earlier transaction through RequestId.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayRefundRequest : FreedomPayBaseRequest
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
