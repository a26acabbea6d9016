using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Gift card cash out; AllowPartial is sent as a string value.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayGiftCardCashoutRequest : FreedomPayBaseRequest
    {
        public string CardNumber { get; set; }
        public string RequestType { get; set; }
        public string AllowPartial { get; set; }

        /// <summary>
        /// DataMember does not affect XmlSerializer; this property hides the base CardType, which
        /// is XmlIgnore, so it is written to the XML.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CardType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
