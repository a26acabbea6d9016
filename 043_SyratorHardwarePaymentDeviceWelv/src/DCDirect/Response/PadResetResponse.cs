/*
 * Pad reset reply read from root RStream; PayAPIId is bound to element PayAPI_Id rather than to
 * its property name.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response
{
    [XmlRoot(ElementName = "RStream")]
    public class PadResetResponse : DCDirectBaseResponse
    {
        [XmlElement(ElementName = "PayAPI_Id")]
        public string PayAPIId { get; set; }
    }
}
