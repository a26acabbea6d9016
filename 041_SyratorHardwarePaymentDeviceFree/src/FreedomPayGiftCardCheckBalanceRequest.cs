using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Asks for a gift card balance; the reply carries AccountBalance.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayGiftCardCheckBalanceRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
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
