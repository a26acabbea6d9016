/*
 * Void request serialized under root TStream; its transaction adds the same four fields as
 * AdjustTransaction on top of the shared Transaction fields.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    [XmlRoot(ElementName = "TStream")]
    public class VoidSaleRequest : DCDirectBaseRequest
    {
        public VoidTransaction Transaction { get; set; }
    }

    public class VoidTransaction : Transaction
    {
        public string TranType { get; set; }
        public string AuthCode { get; set; }
        public string AcqRefData { get; set; }
        public string ProcessData { get; set; }
    }
}
