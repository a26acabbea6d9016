/*
 * Adjustment request serialized under root element TStream; its transaction adds authorization and
 * processor reference fields to the shared Transaction fields.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    [XmlRoot(ElementName = "TStream")]
    public class AdjustRequest : DCDirectBaseRequest
    {
        public AdjustTransaction Transaction { get; set; }
    }

    public class AdjustTransaction : Transaction
    {
        public string TranType { get; set; }
        public string AuthCode { get; set; }
        public string AcqRefData { get; set; }
        public string ProcessData { get; set; }
    }
}
