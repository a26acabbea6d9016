/*
 * Refund request serialized under root TStream, wrapping a plain Transaction.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    [XmlRoot(ElementName = "TStream")]
    public class RefundRequest : DCDirectBaseRequest
    {
        public Transaction Transaction { get; set; }
    }
}
