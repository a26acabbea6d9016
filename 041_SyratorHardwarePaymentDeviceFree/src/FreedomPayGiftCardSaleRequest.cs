using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Gift card sale; when it gets no reply, the client sends a cancel.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayGiftCardSaleRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public decimal ChargeAmount { get; set; }
        public string CardNumber { get; set; }
        public string AllowPartial { get; set; }

        /// <summary>
        /// Hides the base CardType, so this value is serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CardType { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
