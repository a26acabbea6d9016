/*
 * Request body for a pad reset, serialized under a TStream root element with its transaction
 * nested inside.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base; 
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Requests
{
    [XmlRoot(ElementName = "TStream")]
    public class PadResetRequest : DCDirectBaseRequest
    {
        public PadResetRequestTransaction Transaction { get; set; }
    }
}
