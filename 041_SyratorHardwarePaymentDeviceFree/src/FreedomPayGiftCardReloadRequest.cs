using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Adds ChargeAmount to an existing gift card.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayGiftCardReloadRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string CardNumber { get; set; }

        /// <summary>
        /// Hides the base CardType, so this value is serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CardType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
