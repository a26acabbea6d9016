using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Built by reading the XML of the sale that went unanswered, so the element names must match
    /// FreedomPaySaleRequest for the amount to carry over.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayTimeoutReversalRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string ForceManual { get; set; }
        public string TaxAmount { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
