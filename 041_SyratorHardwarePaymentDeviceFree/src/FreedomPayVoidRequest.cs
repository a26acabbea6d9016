/*
 * Describes the POSRequest XML sent to void a transaction. XmlSerializer writes each public
 * property as an element named after it, next to the base request's fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Voids an earlier transaction named by RequestId.
    /// </summary>
    [XmlRoot("POSRequest")]
    public class FreedomPayVoidRequest : FreedomPayBaseRequest
    {
        public string RequestType { get; set; }
        public string ClientApplication { get; set; }
        public string ClientApplicationVersion { get; set; }
        public string RequestId { get; set; }

        [XmlElement(ElementName = "LaneId")]
        public string LaneId { get; set; }
    }
}
