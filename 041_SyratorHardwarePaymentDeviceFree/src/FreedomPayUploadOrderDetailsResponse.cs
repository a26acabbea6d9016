/*
 * Reads the device's updateDisplayResponse XML: the base response fields plus the tranCookie
 * element, which is stored in TranCookie.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Reply to updateDisplayRequest.
    /// </summary>
    [XmlRoot("updateDisplayResponse")]
    public class FreedomPayUploadOrderDetailsResponse : FreedomPayBaseResponse
    {
        [XmlElement("tranCookie")]
        public string TranCookie { get; set; }
    }
}
