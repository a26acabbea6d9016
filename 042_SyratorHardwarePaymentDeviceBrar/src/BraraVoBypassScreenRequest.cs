/*
 * Request that asks the device to bypass a screen, carrying the reason and clerk id.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [XmlRoot("ByPassScreenRequest")]
    public class BraraVoBypassScreenRequest : BraraVoBaseRequest
    {
        public string ByPassReason { get; set; }
        public string ClerkID { get; set; }
    }
}
