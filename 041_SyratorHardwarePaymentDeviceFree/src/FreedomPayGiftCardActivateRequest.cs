using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Activates a gift card with ChargeAmount as its opening value.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayGiftCardActivateRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string CardNumber { get; set; }

        /// <summary>
        /// Hides the base CardType, so the card type goes into the XML for this request.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CardType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
