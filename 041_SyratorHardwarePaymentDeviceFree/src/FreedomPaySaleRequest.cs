using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Card sale; when it gets no reply, the client sends a cancel.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPaySaleRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string ForcedEntryMode { get; set; }

        /// <summary>
        /// XmlSerializer ignores DataMember, so a null TaxAmount is left out only because null
        /// strings are not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string TaxAmount { get; set; }

        public string AllowPartial { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
